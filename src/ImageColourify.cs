/*
 * Tints this object's Image with Colourify's shared colour each frame, and removes itself if there
 * is no Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageColourify : MonoBehaviour {

    Image t;

    void Start () {
        t = GetComponent<Image>();
        if (t == null) {
            Destroy(this);
        }
    }
    
    void Update () {
        t.color = Colourify.col;
    }
}
