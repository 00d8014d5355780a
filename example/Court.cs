// The start: builds the court, runs frames and takes the mouse from typed commands.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Court {

    /// <summary>
    /// Builds the court once, then hands each console line to Command until ReadLine returns null
    /// at the end of input.
    /// </summary>
    public static void Main () {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null) {
            Command(line);
        }
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z end up relative to the parent; with no
    /// parent they are world coordinates.
    /// </summary>
    static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static Text Label (string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>
    /// Scene.Reset clears every object, pending Invoke and held button and reloads PlayerPrefs, so
    /// Build can run again for a fresh game, as the tests do.
    /// </summary>
    public static void Build () {
        Scene.Reset();
        GameObject camera = Make("Camera", null, 0, 8, -16);
        Player player = camera.AddComponent<Player>();
        camera.AddComponent<Intro>();
        player.hands = Make("Hands", camera, 0, -0.3f, 0.5f).transform;
        player.lowestPower = 4;
        player.highestPower = 12;
        player.ballPrefab = Make("Ball");
        player.ballPrefab.tag = "Player";
        player.ballPrefab.AddComponent<Rigidbody>();
        player.ballPrefab.AddComponent<Collider>();
        // The ball template leaves the scene list, so it is never updated, found by name or moved
        // by gravity; copies made from it join the scene with its tag, Rigidbody and Collider.
        Scene.objects.Remove(player.ballPrefab);

        GameObject hoop = Make("Hoop", null, 0, 3.05f, 0);
        hoop.AddComponent<Hoop>();
        Collider ring = hoop.AddComponent<Collider>();
        ring.isTrigger = true;
        // The trigger counts a collider as inside when it is within half these sizes of the hoop
        // centre on every axis: 0.225 sideways and 0.15 up or down.
        ring.size = new Vector3(0.45f, 0.3f, 0.45f);
        Make("Net", null, 0, 2.85f, 0);

        // Spot1 at (0, 0, -4) gets value 1, Spot2 at (-2, 0, -5.5) gets value 2, and Spot3 at (0,
        // 0, -7) gets value 3.
        float[] spotX = { 0, -2, 0 }, spotZ = { -4, -5.5f, -7 };
        player.spots = new Spot[3];
        for (int i = 0; i < 3; i++) {
            GameObject g = Make("Spot" + (i + 1), null, spotX[i], 0, spotZ[i]);
            g.AddComponent<Renderer>();
            player.spots[i] = g.AddComponent<Spot>();
            player.spots[i].value = i + 1;
        }
        GameObject rack = Make("Rack", null, 1.5f, 1, -4);
        rack.AddComponent<Reloader>();
        Make("RackFocus", rack);

        GameObject board = Make("Scoreboard", null, 6, 1.7f, 0);
        board.transform.forward = new Vector3(-1, 0, 0);
        Scoreboard scoreboard = board.AddComponent<Scoreboard>();
        scoreboard.score = Label("Score", board);
        scoreboard.bestText = Label("Best", board);
        scoreboard.onePoint = Label("OnePoint", board);
        scoreboard.twoPoint = Label("TwoPoint", board);
        scoreboard.threePoint = Label("ThreePoint", board);
        scoreboard.backboardText = Label("Backboard", hoop);
        scoreboard.backboardText.gameObject.AddComponent<TextColourify>();

        GameObject canvas = Make("UICanvas");
        Label("TimeText", canvas).gameObject.AddComponent<TextColourify>();
        foreach (string name in new[] { "pbBG", "CamBG", "Blank", "PowerBar" }) {
            Make(name, canvas).AddComponent<Image>();
        }
        GameObject bar = GameObject.Find("PowerBar");
        bar.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
        bar.AddComponent<PowerBar>();
        bar.AddComponent<ImageColourify>();

        Vector3[] points = { new Vector3(0, 8, -16), new Vector3(12, 4, -6), new Vector3(-10, 3, -6), new Vector3(0, 1.7f, -10) };
        for (int i = 0; i < 4; i++) {
            Make("P" + (i + 1), null, points[i].x, points[i].y, points[i].z).transform.forward = hoop.transform.position - points[i];
        }
        Make("Colourify").AddComponent<Colourify>().mats = new[] { new Material(), new Material() };
        // One frame runs every Start before the first command arrives.
        Scene.Frame();
    }

    public static void Command (string line) {
        // An empty or blank line yields the empty verb and falls through to the help text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        float x = 0, y = 0;
        // numbers is true when the second word parses and any third word also parses; a single
        // number leaves y at 0.
        bool numbers = words.Length > 1 && float.TryParse(words[1], out x) && (words.Length < 3 || float.TryParse(words[2], out y));
        if (verb == "wait" && numbers) {
            // wait S runs S divided by the 0.02-second step frames, rounded, so wait 21 is 1050
            // frames.
            for (int i = 0; i < Math.Round(x / Time.deltaTime); i++) {
                Scene.Frame();
            }
        } else if (verb == "look" && numbers) {
            // The mouse offset lasts one frame and is then zeroed, so it is read as a single
            // movement.
            Input.mouse = new Vector2(x, y);
            Scene.Frame();
            Input.mouse = new Vector2(0, 0);
        } else if (verb == "press") {
            // No frame runs here, so the press shows as a new button-down on the next frame that a
            // later command runs.
            Input.held[0] = true;
        } else if (verb == "release") {
            Input.held[0] = false;
            Scene.Frame();
        } else if (verb == "click" && words.Length > 1) {
            // An unknown or inactive name sends nothing, but a frame still runs.
            GameObject.Find(words[1])?.SendMessage("OnMouseUpAsButton");
            Scene.Frame();
        } else if (verb == "right") {
            // Button 1 is held for exactly one frame, and the following frame sees it released.
            Input.held[1] = true;
            Scene.Frame();
            Input.held[1] = false;
        } else if (verb == "show") {
            Transform eye = GameObject.Find("Camera").transform;
            Console.WriteLine("camera at " + eye.position + " facing " + eye.forward);
            // Reports each active object that has a Text as its name, text and colour, and each
            // one with an Image as its name, plus its width if it has a RectTransform.
            foreach (GameObject g in Scene.objects.FindAll(g => g.activeInHierarchy)) {
                Text text = g.GetComponent<Text>();
                RectTransform rect = g.GetComponent<RectTransform>();
                if (text != null) {
                    Console.WriteLine(g.name + ": " + text.text + " " + text.color);
                } else if (g.GetComponent<Image>() != null) {
                    Console.WriteLine(g.name + (rect != null ? " " + rect.rect.width.ToString("F0") : ""));
                }
            }
        } else {
            Console.WriteLine("commands: wait S, look X Y, press, release, click NAME, right, show");
        }
    }
}
