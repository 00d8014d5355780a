/*
 * Cycles a hue around the colour wheel, publishes it in the static col for other scripts, and
 * paints every listed material with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Colourify : MonoBehaviour {

    public static float rate = 1f;
    public static float rest = 0f;

    public Material[] mats;

    public static Color col;

    float t = 0;

    public float baseRate = 10f;
    void Update () {
        // A smaller rate advances the hue faster; while rest is positive, rate is held before
        // easing back toward baseRate.
        t += Time.deltaTime / rate;
        
        if (rest <= 0) {
            rate = Mathf.Lerp(rate, baseRate, Time.deltaTime * 4);
        } else {
            rest -= Time.deltaTime;
        }
        
        col = Color.HSVToRGB(t % 1, 0.9f, 0.95f);
        
        foreach (Material m in mats) {
            m.color = col;
        }
    }
}
