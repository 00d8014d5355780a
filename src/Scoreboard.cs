/*
 * Shows the score, the saved best score and hit rates per spot value. Hoop feeds it through Add
 * and Player through Shot, and Reset clears the tallies. The board bobs gently in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scoreboard : MonoBehaviour {

    public Text score;
    public Text bestText;
    public Text onePoint;
    public Text twoPoint;
    public Text threePoint;
    public Text backboardText;

    int best;

    /// <summary>
    /// Indexed by value minus one, so the values passed to Add and Shot must be 1 to 3.
    /// </summary>
    int[] hits = new int[3];
    int[] shots = new int[3];

    Vector3 startPos;

    void Start () {
        startPos = transform.position;

        best = PlayerPrefs.GetInt("Best", 0);
        
        UpdateText();
    }

    void Update () {
        // Bobs ±0.05 units around the start position, with a period of about 6.3 seconds.
        transform.position = startPos + Mathf.Sin(Time.time) * Vector3.up * 0.05f;
    }

    public void Add (int value) {
        hits[value - 1]++;
        UpdateText();
    }

    public void Shot (int value) {
        shots[value - 1]++;
        UpdateText();
    }

    public void Reset () {
        hits = new int[3];
        shots = new int[3];
        UpdateText();
    }

    void UpdateText () {
        score.text = Player.score.ToString();

        // A new best is saved to PlayerPrefs at once, so it survives leaving mid-round.
        if (Player.score > best) {
            best = Player.score;
            PlayerPrefs.SetInt("Best", best);
            PlayerPrefs.Save();
        }

        bestText.text = best.ToString();

        backboardText.text = Player.score.ToString();

        // Zero shots is shown directly, which avoids a division by zero. The float cast stops
        // integer truncation; for example, 3 hits of 4 shots show 3/4 (75%).
        if (shots[0] == 0) {
            onePoint.text = hits[0] + "/" + shots[0] + " (0%)";
        } else {
            onePoint.text = hits[0] + "/" + shots[0] + " (" + Mathf.Round(((float) 100 * hits[0] / shots[0])) + "%)";
        }

        if (shots[1] == 0) {
            twoPoint.text = hits[1] + "/" + shots[1] + " (0%)";
        } else {
            twoPoint.text = hits[1] + "/" + shots[1] + " (" + Mathf.Round(((float) 100 * hits[1] / shots[1])) + "%)";
        }

        if (shots[2] == 0) {
            threePoint.text = hits[2] + "/" + shots[2] + " (0%)";
        } else {
            threePoint.text = hits[2] + "/" + shots[2] + " (" + Mathf.Round(((float) 100 * hits[2] / shots[2])) + "%)";
        }

    }
}
