/*
 * Plays scripted games through Court.Command and checks the printed reports. Run rebuilds the
 * court, sends each semicolon-separated command, and splits the captured console output at each
 * "camera at ", so s[1] is the first show report and s[0] holds anything printed before it. The
 * command prefixes build on each other: AtSpot clicks the rack after 21 seconds, Basket adds an
 * aimed, charged shot, and Ended plays on until the timer runs out. Build reloads PlayerPrefs from
 * PlayerPrefs.txt in the working directory, so the tests that check Best write or delete that file
 * first.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests {

    const string AtSpot = "wait 21;click Rack;";
    const string Basket = AtSpot + "look -79 75;press;wait 0.35;release;";
    const string Ended = Basket + "wait 57;right;click Rack;wait 2.9;show;wait 0.2;show;wait 6.5;show;";

    /// <summary>
    /// A trailing semicolon leaves an empty last command, which only prints the help line and so
    /// adds no split.
    /// </summary>
    static string[] Run (string commands) {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Court.Build();
        foreach (string line in commands.Split(';')) {
            Court.Command(line);
        }
        return output.ToString().Split("camera at ");
    }

    static void Shows (string text, params string[] parts) {
        Assert.All(parts, part => Assert.Contains(part, text));
    }

    [Fact]
    public void Intro () {
        string[] s = Run("wait 1;show;wait 5;show;wait 10.5;show");
        Shows(s[1] + s[2] + s[3], "Blank", "(12.00, 4.00, -6.00)", "(0.00, 1.70, -10.00)");
        // At 6 seconds none of the game UI names may be shown.
        Assert.DoesNotMatch("TimeText|pbBG|CamBG|Blank|PowerBar", s[2]);
    }

    [Fact]
    public void WalkAndReload () {
        string[] s = Run("wait 1;click Rack;wait 20;show;click Rack;click Rack;show");
        Shows(s[1], "(0.00, 1.70, -4.00) facing (0.9");
        Assert.DoesNotContain("PowerBar", s[1]);
        Shows(s[2], "pbBG", "PowerBar");
        // However many times the rack is clicked, exactly one object with a Rigidbody is in the
        // scene, since Build took the template out of the list.
        Assert.Single(Scene.objects, g => g.GetComponent<Rigidbody>() != null);
    }

    [Fact]
    public void Aim () {
        string[] s = Run("wait 18;look 30 30;wait 3;look 90 0;show;look 0 100;wait 1;show");
        Shows(s[1] + s[2], "facing (0.18, -0.40, -0.90)", ", 0.90, ");
    }

    [Fact]
    public void ChargeAndShoot () {
        string[] s = Run(AtSpot + "press;wait 0.5;show;wait 0.7;show;release;wait 0.1;show;release;wait 6;show");
        Shows(s[1] + s[2], "PowerBar 100", "PowerBar 160");
        Shows(s[3] + s[4], "TimeText: 59", "CamBG", "OnePoint: 0/1 (0%)");
        Assert.Null(GameObject.Find("1"));
    }

    [Fact]
    public void ScoreOrMiss () {
        Shows(string.Concat(Run(Basket + "wait 3;show")), "Score!! That's 1", "Score: 1 ", "Backboard: 1 ", "OnePoint: 1/1 (100%)");
        Shows(Run(AtSpot + "press;wait 0.5;release;wait 3;show")[1], "Score: 0 ", "OnePoint: 0/1 (0%)");
        Shows(string.Concat(Run(AtSpot + "look -79 55;press;wait 0.85;release;wait 3;show")), "No good!", "OnePoint: 0/1 (0%)");
    }

    [Fact]
    public void Colours () {
        string[] s = Run("wait 0.5;show;wait 1;show");
        // Colours change over time, so two reports a second apart differ.
        Assert.NotEqual(s[1], s[2]);
        GameObject net = GameObject.Find("Net");
        net.AddComponent<TextColourify>();
        net.AddComponent<ImageColourify>();
        Court.Command("wait 0.1");
        // After one frame no behaviour remains on Net, which has neither a Text nor an Image.
        Assert.Null(net.GetComponent<MonoBehaviour>());
    }

    [Fact]
    public void LevelUp () {
        string[] s = Run(Basket + "wait 21;show;click Rack;look 3 45;press;wait 0.55;release;wait 23;show;click Rack;look -3 40;press;wait 0.6;release;wait 3;show");
        Shows(string.Concat(s), "(-2.00, 1.70, -5.50)", "That's 3\n", "(0.00, 1.70, -7.00)", "That's 6\n", "TwoPoint: 1/1 (100%)", "ThreePoint: 1/1 (100%)");
    }

    [Fact]
    public void TimesUp () {
        string[] s = Run(Ended);
        Shows(s[1] + s[2], "TimeText: 0", "Time's up! Score: 1");
        Shows(s[3], "ThreePoint: 0/0 (0%)");
        // After the round the camera sits at x 2, z 0 and faces along +x.
        Assert.Matches(@"^\(2.00, 1.\d\d, 0.00\) facing \(1.00", s[3]);
        Assert.DoesNotContain("TimeText", s[3]);
    }

    [Fact]
    public void Restart () {
        File.Delete("PlayerPrefs.txt");
        string[] s = Run(Ended + "right;show;wait 5;show;click Rack;press;wait 0.5;release;wait 0.1;show");
        Shows(s[4] + s[6], "Score: 0 ", "Best: 1 ", "OnePoint: 0/0 (0%)", "ThreePoint: 0/0 (0%)", "TimeText: 59");
        Assert.Matches(@"^\(0.00, 1.\d\d, -4.00\)", s[5]);
    }

    [Fact]
    public void BestScore () {
        // Written before Run so that Build's PlayerPrefs.Load reads Best as 7.
        File.WriteAllText("PlayerPrefs.txt", "Best=7");
        Shows(Run("show")[1], "Best: 7 ");
        File.Delete("PlayerPrefs.txt");
        Run(Basket + "wait 3");
        Shows(Run("show")[1] + File.ReadAllText("PlayerPrefs.txt"), "Best: 1 ", "Best=1");
    }
}
