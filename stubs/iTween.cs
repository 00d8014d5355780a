// Small working replacement for the iTween library: Hash, MoveTo, ScaleTo and PunchScale, run as a component on the target.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {

    string kind;
    Vector3 from, to;
    float delay, time, elapsed;
    bool begun, done;
    string easetype, oncomplete;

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
        tween.kind = kind;
        tween.to = to;
        tween.time = Convert.ToSingle(args["time"] ?? 0);
        tween.delay = Convert.ToSingle(args["delay"] ?? 0);
        tween.easetype = args["easetype"] as string;
        tween.oncomplete = args["oncomplete"] as string;
        tween.elapsed = 0;
        tween.begun = tween.done = false;
    }

    void Update () {
        elapsed += Time.deltaTime;
        if (done || elapsed < delay) {
            return;
        }
        if (!begun) {
            from = kind == "move" ? transform.position : transform.localScale;
            begun = true;
        }
        float p = time > 0 ? Mathf.Clamp((elapsed - delay) / time, 0, 1) : 1;
        float eased = easetype == "easeInOutSine" ? (1 - MathF.Cos(MathF.PI * p)) / 2 : p;
        if (kind == "move") {
            transform.position = Vector3.Lerp(from, to, eased);
        } else if (kind == "scale") {
            transform.localScale = Vector3.Lerp(from, to, eased);
        } else {
            transform.localScale = from + to * (MathF.Sin(p * MathF.PI * 6) * (1 - p));
        }
        done = p >= 1;
        if (done && oncomplete != null) {
            gameObject.SendMessage(oncomplete);
        }
    }
}
