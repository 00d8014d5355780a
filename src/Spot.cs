/*
 * Marks a shooting position with a point value and hides its renderer at start.
 */
using UnityEngine;

public class Spot : MonoBehaviour {

    public int value = 1;

    void Start () {
        GetComponent<Renderer>().enabled = false;
    }
}
