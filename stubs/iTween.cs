// Small working replacement for the iTween library, run as a component on the target.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {

    string kind;
    Hashtable args;
    Vector3 from, to;
    float elapsed;
    bool begun;

    public static Hashtable Hash (params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo (GameObject target, Hashtable args) => Begin(target, "move", (Vector3) args["position"], args);
    public static void ScaleTo (GameObject target, Hashtable args) => Begin(target, "scale", (Vector3) args["scale"], args);
    public static void PunchScale (GameObject target, Vector3 amount, float time) => Begin(target, "punch", amount, Hash("time", time));

    static void Begin (GameObject target, string kind, Vector3 to, Hashtable args) {
        iTween tween = target.components.OfType<iTween>().FirstOrDefault(t => t.kind == kind) ?? target.AddComponent<iTween>();
        (tween.kind, tween.to, tween.args, tween.elapsed, tween.begun) = (kind, to, args, 0, false);
    }

    void Update () {
        float delay = Convert.ToSingle(args?["delay"] ?? 0);
        elapsed += Time.deltaTime;
        if (args == null || elapsed < delay) {
            return;
        }
        if (!begun) {
            from = kind == "move" ? transform.position : transform.localScale;
            begun = true;
        }
        float time = Convert.ToSingle(args["time"]);
        float p = time > 0 ? Mathf.Clamp((elapsed - delay) / time, 0, 1) : 1;
        // Any ease type other than easeInOutSine moves linearly; iTween's own default is
        // easeOutExpo.
        float eased = (string) args["easetype"] == "easeInOutSine" ? (1 - MathF.Cos(MathF.PI * p)) / 2 : p;
        if (kind == "move") {
            transform.position = Vector3.Lerp(from, to, eased);
        } else if (kind == "scale") {
            transform.localScale = Vector3.Lerp(from, to, eased);
        } else {
            transform.localScale = from + to * (MathF.Sin(p * MathF.PI * 6) * (1 - p));
        }
        if (p >= 1) {
            string oncomplete = args["oncomplete"] as string;
            args = null;
            if (oncomplete != null) {
                gameObject.SendMessage(oncomplete);
            }
        }
    }
}
