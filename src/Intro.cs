/*
 * Plays a scripted camera tour before handing control to Player: after two seconds it jumps to
 * marker P1, then glides to P2, P3 and P4 at five-second intervals, with each move taking three
 * seconds. The Player component and the UI canvas stay off during the tour. Both are restored at
 * the end, when this component destroys itself.
 */
using UnityEngine;

public class Intro : MonoBehaviour {

    Quaternion desiredRotation;

    GameObject can;

    void Start () {
        can = GameObject.Find("UICanvas");
        Invoke("DoP1", 2);
        GetComponent<Player>().enabled = false;
    }

    void DoP1 () {
        Destroy(GameObject.Find("Blank"));

        transform.position = GameObject.Find("P1").transform.position;
        transform.rotation = GameObject.Find("P1").transform.rotation;

        can.SetActive(false);

        iTween.MoveTo(gameObject, iTween.Hash(
            "easetype", "easeInOutSine",
            "position", GameObject.Find("P2").transform.position,
            "time", 3
        ));

        // Update turns toward this rotation while the move runs, so position and facing arrive
        // together.
        desiredRotation = GameObject.Find("P2").transform.rotation;

        Invoke("DoP2", 5);
    }

    void DoP2 () {
        iTween.MoveTo(gameObject, iTween.Hash(
            "easetype", "easeInOutSine",
            "position", GameObject.Find("P3").transform.position,
            "time", 3
        ));

        desiredRotation = GameObject.Find("P3").transform.rotation;

        Invoke("DoP3", 5);
    }

    void DoP3 () {
        iTween.MoveTo(gameObject, iTween.Hash(
            "easetype", "easeInOutSine",
            "position", GameObject.Find("P4").transform.position,
            "time", 3
        ));

        desiredRotation = GameObject.Find("P4").transform.rotation;
        
        Invoke("DoP4", 5);
    }

    void DoP4 () {
        can.SetActive(true);
        GetComponent<Player>().enabled = true;
        Destroy(this);
    }

    void Update () {
        // Slerp by deltaTime closes only part of the gap each frame, so the turn slows as it nears
        // the marker.
        transform.rotation = Quaternion.Slerp(transform.rotation, desiredRotation, Time.deltaTime);
    }
}
