/*
 * Runs a sixty-second shooting round from the camera's view. The player is walked by iTween to a
 * random Spot of the current value. A click on the rack (Reloader) gives a ball, holding the left
 * button charges power, and releasing it shoots; the first shot starts the clock. LevelUp raises
 * the spot value over time. At the end, the view moves to the Scoreboard, where a right click
 * restarts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

    public GameObject ballPrefab;

    /// <summary>
    /// Negative means not charging; it is set back to -1 after each shot and checked both by the
    /// release test and when a new hold begins.
    /// </summary>
    float power = -1;

    float timeHeld;

    GameObject ball;

    int spotValue = 1;
    public Spot[] spots;

    bool started;
    bool ended;

    float timeStarted;

    public Transform hands;

    PowerBar pb;
    GameObject pbBG;

    Spot spot = null;

    /// <summary>
    /// True only after iTween reports arrival at a spot; while false, LateUpdate turns toward
    /// lookTarget instead of following the mouse.
    /// </summary>
    bool control = false;
    Transform lookTarget;

    Scoreboard sb;

    public float lowestPower;
    public float highestPower;

    GameObject hoopCam;

    public static int score;

    Text timeText;

    void Start () {
        score = 0;
        pb = FindObjectOfType<PowerBar>();
        pbBG = GameObject.Find("pbBG");
        hoopCam = GameObject.Find("CamBG");
        hoopCam.SetActive(false);
        sb = FindObjectOfType<Scoreboard>();
        timeText = GameObject.Find("TimeText").GetComponent<Text>();
        timeText.gameObject.SetActive(false);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
    
    void Update () {
        // lookTarget is the scoreboard only after DoScores, so the right click works only on the
        // results view.
        if (lookTarget == sb.transform && Input.GetMouseButtonDown(1)) { // the game has ended
            Restart();
            return;
        }
        if (started && Time.time > timeStarted + 60 && !ended) { // started but not ended and time has passed, just ended
            print("Time's up! Score: " + score);
            hoopCam.SetActive(false);
            if (ball != null && power > 0) {
                Shoot();
            }

            // Stops the pending LevelUp chain; DoScores runs three seconds later while the view
            // turns to the hoop.
            CancelInvoke();
            control = false;
            ended = true;
            Invoke("DoScores", 3);

            lookTarget = GameObject.Find("Hoop").transform;
            
            return;
        }

        // Seconds left, floored and never negative: with timeStarted 10 and Time.time 25.7 it
        // shows 44.
        int s = (int) Mathf.Max(60 - (Time.time - timeStarted), 0);
        timeText.text = s.ToString();

        if (ball == null) {
            // Moves on at the start and after LevelUp changes spotValue, but only while no ball is
            // held.
            if (spot == null || spot.value != spotValue) {
                NextSpot();
            }
        }

        if (ball != null) {
            ball.transform.position = Vector3.Lerp(ball.transform.position, hands.position, Time.deltaTime * 8);
            
            pbBG.SetActive(true);
            pb.gameObject.SetActive(true);

            Rigidbody r = ball.GetComponent<Rigidbody>();

            // Kinematic so gravity and collisions do not fight the lerp toward the hands.
            r.isKinematic = true;

            if (power > 0) {
                if (Input.GetMouseButtonUp(0)) {
                    // The first release starts the clock and schedules LevelUp at 18 seconds, then
                    // every 25, so value 2 comes at 18 s and value 3 at 43 s.
                    if (!started) {
                        started = true;
                        timeText.gameObject.SetActive(true);
                        hoopCam.SetActive(true);
                        timeStarted = Time.time;
                        Invoke("LevelUp", 20 - 2);
                    }
                    Shoot();
                }
            }

            if (Input.GetMouseButton(0)) {
                if (power < 0) {
                    timeHeld = 0;
                }
                timeHeld += Time.deltaTime;

                // PingPong runs 0→1→0 every two seconds; held for 1.5 s it gives 0.5, halfway
                // between lowestPower and highestPower.
                power = lowestPower + (highestPower - lowestPower) * Mathf.PingPong(timeHeld, 1);
                pb.Set (Mathf.PingPong(timeHeld, 1));
            }
        } else {
            pb.Set(0);
            pbBG.SetActive(false);
            pb.gameObject.SetActive(false);
        }
    }

    void Restart () {
        power = -1;
        if (ball != null) {
            Destroy(ball);
            ball = null;
        }
        started = false;
        ended = false;
        spot = null;
        // With spot cleared, the next Update calls NextSpot, which faces the rack first.
        spotValue = 1;
        control = false;
        lookTarget = null;
        score = 0;
        sb.Reset();
    }

    void DoScores () {
        if (ball != null && power > 0) {
            Shoot();
        }
        iTween.MoveTo(gameObject, iTween.Hash(
            "easetype", "easeInOutSine",
            "position", sb.transform.position + sb.transform.forward * 4,
            "time", 3
        ));

        lookTarget = sb.transform;

        timeText.gameObject.SetActive(false);
    }

    void Shoot () {
        Rigidbody r = ball.GetComponent<Rigidbody>();
        r.isKinematic = false;
        r.velocity = transform.forward * power;
        // Spin about the player's right axis, with a magnitude of 40 times power.
        r.AddTorque(transform.right * -20 * power * 2, ForceMode.Impulse);
        ball.transform.parent = null;
        sb.Shot(spot.value);
        
        // Hoop parses this name back into points.
        ball.name = spot.value.ToString();
        iTween.ScaleTo(ball, iTween.Hash("scale", Vector3.zero, "delay", 5.5f, "time", 0.4f));
        Destroy(ball, 6);

        ball = null;
        power = -1;
    }

    void NextSpot () {
        List<Spot> options = new List<Spot>();
        foreach (Spot s in spots) {
            if (s.value == spotValue) {
                options.Add(s);
            }
        }

        GameObject rack = FindObjectOfType<Reloader>().gameObject;

        if (spot == null) {
            lookTarget = GameObject.Find("RackFocus").transform;
        } else {
            lookTarget = GameObject.Find("Hoop").transform;
        }

        spot = options[Random.Range(0, options.Count)];
        // Keeps the player's height and moves at 3 units per second; the rack slides only along z,
        // at 2 per second. For example, a 6-unit trip takes 2 s and 3 s.
        iTween.MoveTo(gameObject, iTween.Hash(
            "easetype", "easeInOutSine",
            "position", new Vector3(spot.transform.position.x, transform.position.y, spot.transform.position.z),
            "time", Vector3.Distance(transform.position, spot.transform.position) / 3,
            "oncomplete", "Arrived"
        ));
        iTween.MoveTo(rack, iTween.Hash(
            "easetype", "easeInOutSine",
            "position", new Vector3(rack.transform.position.x, rack.transform.position.y, spot.transform.position.z),
            "time", Vector3.Distance(transform.position, spot.transform.position) / 2
        ));

        // Mouse look stays off until the oncomplete message calls Arrived.
        control = false;
    }

    void LevelUp () {
        spotValue = Mathf.Min(spotValue + 1, 3);
        Invoke("LevelUp", 25);
    }
    
    void Arrived () {
        control = true;
    }

    void LateUpdate () {
        if (control) {
            Vector2 mouse = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));
            
            // Pitch about the local axis and yaw about world up, so the horizon stays level.
            transform.Rotate(-mouse.y, 0, 0);
            transform.Rotate(0, mouse.x, 0, Space.World);
            
            // Pulls the view direction back when its vertical part passes ±0.9, limiting how far
            // it tilts.
            if (transform.forward.y > 0.9f) {
                transform.forward = new Vector3(transform.forward.x, 0.9f, transform.forward.z);
            } else if (transform.forward.y < -0.9f) {
                transform.forward = new Vector3(transform.forward.x, -0.9f, transform.forward.z);
            }
        } else if (lookTarget != null) {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookTarget.position - transform.position, Vector3.up), Time.deltaTime * 4);
        }
    }

    public void Reload () {
        if (ball == null) {
            // Spawned half a unit below the hands and parented to the player; Update then lerps it
            // up.
            ball = Instantiate(ballPrefab, hands.position - hands.transform.up/2, Random.rotation, transform);
        }
    }
}
