/*
 * Shows a fraction from 0 to 1 by resizing this bar's width against its starting width, clamping
 * values outside that range.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerBar : MonoBehaviour {

    RectTransform rect;

    float width;

    public Image cursor;

    void Start () {
        rect = GetComponent<RectTransform>();
        width = rect.rect.width;
    }

    public void Set (float f) {
        rect.sizeDelta = new Vector2(Mathf.Clamp(f, 0, 1) * width, rect.rect.height);
    }
}
