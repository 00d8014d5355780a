/*
 * Scores a basket when a Player-tagged collider enters this trigger above the hoop's position and
 * leaves it below, then updates the scoreboard, shakes the net and speeds the colour cycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hoop : MonoBehaviour {

    Scoreboard sb;
    GameObject net;

    public List<Collider> balls = new List<Collider>();

    void Start () {
        sb = FindObjectOfType<Scoreboard>();
        net = GameObject.Find("Net");
    }

    void OnTriggerEnter (Collider col) {
        if (col.tag == "Player") {
            if (col.transform.position.y > transform.position.y) {
                balls.Add(col);
            }
        }
    }

    void OnTriggerExit (Collider col) {
        if (balls.Contains(col)) {
            if (col.transform.position.y < transform.position.y) {
                // The ball's name carries the spot value that Player.Shoot wrote, so this is the
                // points for the basket.
                int c = int.Parse(col.gameObject.name);
                Player.score += c;
                sb.Add(c);

                print("Score!! That's " + Player.score);

                iTween.PunchScale(net, new Vector3(0.1f, 0.3f, 0.1f), 1);

                // Dropping rate to 0.5 speeds the colour cycle, and rest holds it there for 1.2
                // seconds before Colourify eases it back.
                Colourify.rate = 0.5f;
                Colourify.rest = 1.2f;
            } else {
                print("No good!");
            }
            // Removed either way, so a ball must enter from above again to count.
            balls.Remove(col);
        }
    }
}
