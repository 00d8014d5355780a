/*
 * Tints this object's Text with Colourify's shared colour each frame, and removes itself if there
 * is no Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextColourify : MonoBehaviour {

    Text t;

    void Start () {
        t = GetComponent<Text>();
        if (t == null) {
            Destroy(this);
        }
    }
    
    void Update () {
        t.color = Colourify.col;
    }
}
