// Plain stand-in for the Unity engine: called members, a frame loop, gravity and box triggers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

    public record struct Vector2 (float x, float y);

    public record struct Vector3 (float x, float y, float z) {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator + (Vector3 a, Vector3 b) => (N.Vector3) a + (N.Vector3) b;
        public static Vector3 operator - (Vector3 a, Vector3 b) => (N.Vector3) a - (N.Vector3) b;
        public static Vector3 operator * (Vector3 a, float f) => (N.Vector3) a * f;
        public static Vector3 operator * (float f, Vector3 a) => (N.Vector3) a * f;
        public static Vector3 operator / (Vector3 a, float f) => (N.Vector3) a / f;
        public static implicit operator N.Vector3 (Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3 (N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Mathf.Clamp(t, 0, 1));
        public static float Distance (Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);
        public override string ToString () => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public record struct Quaternion (N.Quaternion q) {
        public static implicit operator Quaternion (N.Quaternion q) => new Quaternion(q);
        public static Quaternion operator * (Quaternion a, Quaternion b) => a.q * b.q;
        public static Vector3 operator * (Quaternion a, Vector3 v) => N.Vector3.Transform(v, a.q);
        internal Quaternion inverse => N.Quaternion.Inverse(q);
        public static Quaternion Slerp (Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1));

        public static Quaternion LookRotation (Vector3 forward, Vector3 up) {
            return N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -(N.Vector3) forward, up));
        }

        internal static Quaternion Euler (float x, float y, float z) {
            return N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180);
        }
    }

    public record struct Color (float r, float g, float b, float a = 1) {

        public static Color HSVToRGB (float h, float s, float v) {
            float Channel (float n) {
                float k = (n + h * 6) % 6;
                return v - v * s * Math.Clamp(Math.Min(k, 4 - k), 0, 1);
            }
            return new Color(Channel(5), Channel(3), Channel(1));
        }

        public override string ToString () => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    }

    public record struct Rect (float width, float height);

    public enum Space { Self, World }
    public enum ForceMode { Impulse }
    public enum CursorLockMode { None, Locked }

    public static class Mathf {
        public static float Clamp (float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp (float a, float b, float t) => float.Lerp(a, b, Clamp(t, 0, 1));
        public static float Max (float a, float b) => Math.Max(a, b);
        public static int Min (int a, int b) => Math.Min(a, b);
        public static float Round (float f) => MathF.Round(f);
        public static float Sin (float f) => MathF.Sin(f);
        public static float PingPong (float t, float length) => length - Math.Abs(t % (2 * length) - length);
    }

    public static class Random {
        static System.Random random = new System.Random();
        public static int Range (int min, int max) => random.Next(min, max);
        public static Quaternion rotation => N.Quaternion.Normalize(new N.Quaternion(Next(), Next(), Next(), Next()));
        static float Next () => (float) random.NextDouble() * 2 - 1;
    }

    public static class Time {
        public static float time;
        /// <summary>
        /// The step is fixed at 0.02 seconds and Time.time is the frame count times the step; in
        /// Unity deltaTime varies from frame to frame.
        /// </summary>
        public const float deltaTime = 0.02f;
    }

    public static class Input {
        public static bool[] held = new bool[3];
        internal static bool[] last = new bool[3];
        public static Vector2 mouse;
        public static bool GetMouseButton (int button) => held[button];
        public static bool GetMouseButtonDown (int button) => held[button] && !last[button];
        public static bool GetMouseButtonUp (int button) => !held[button] && last[button];
        /// <summary>
        /// Any axis name other than "Mouse X" reads the vertical mouse value; Unity reports an axis
        /// that is not set up as an error.
        /// </summary>
        public static float GetAxisRaw (string axis) => axis == "Mouse X" ? mouse.x : mouse.y;
    }

    public static class Cursor {
        public static CursorLockMode lockState;
        public static bool visible;
    }

    /// <summary>
    /// Values live in a PlayerPrefs.txt file of key=value lines in the working directory, read only
    /// when Scene.Reset calls Load, unlike Unity's platform storage.
    /// </summary>
    public static class PlayerPrefs {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        internal static void Load () {
            string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            values = lines.Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        public static int GetInt (string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt (string key, int value) => values[key] = value;
        public static void Save () => File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    public class Object {
        public string name;
        internal float dieAt = float.MaxValue;
        internal bool alive => dieAt > Time.time;

        /// <summary>
        /// Destroy only marks this one object; alive turns false once Time.time reaches dieAt, and
        /// Frame drops it afterwards, while its children stay in the scene, unlike Unity, which
        /// destroys them too.
        /// </summary>
        public static void Destroy (Object o, float delay = 0) => o.dieAt = Time.time + delay;

        /// <summary>
        /// Only the object's own components are copied, each by a shallow field copy; children are
        /// not cloned, unlike Unity.
        /// </summary>
        public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation, Transform parent) {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (Component c in original.components) {
                copy.components.Add(c.Copy());
                copy.components.Last().gameObject = copy;
            }
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T> () => Scene.All<T>().FirstOrDefault();
    }

    public class GameObject : Object {
        public string tag;
        public Transform transform;
        internal List<Component> components = new();
        bool active = true;

        public GameObject (string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            Scene.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive (bool value) => active = value;
        public T GetComponent<T> () where T : Component => components.OfType<T>().FirstOrDefault();
        public static GameObject Find (string name) => Scene.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public T AddComponent<T> () where T : Component, new() {
            components.Add(new T { gameObject = this });
            return (T) components.Last();
        }

        public void SendMessage (string method, params object[] args) {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
                b.Call(method, args);
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();

        internal Component Copy () => (Component) MemberwiseClone();
    }

    public class Transform : Component {
        Transform parentTransform;
        public Vector3 localPosition;
        Quaternion localRotation = N.Quaternion.Identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent {
            get => parentTransform;
            set {
                (Vector3 p, Quaternion r) = (position, rotation);
                parentTransform = value;
                (position, rotation) = (p, r);
            }
        }

        public Vector3 position {
            // Parent scale is ignored when placing children, unlike Unity.
            get => parent == null ? localPosition : parent.rotation * localPosition + parent.position;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set {
                Quaternion q = N.Quaternion.Normalize(value.q);
                localRotation = parent == null ? q : parent.rotation.inverse * q;
            }
        }

        public Vector3 forward {
            get => rotation * new Vector3(0, 0, 1);
            set => rotation = Quaternion.LookRotation(value, Vector3.up);
        }

        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * Vector3.up;

        public void Rotate (float x, float y, float z, Space relativeTo = Space.Self) {
            Quaternion turn = Quaternion.Euler(x, y, z);
            rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
        }
    }

    public class MonoBehaviour : Component {
        internal bool startCalled;

        public static void print (object message) => Console.WriteLine(message);
        public void Invoke (string method, float delay) => Scene.invokes.Add((this, method, Time.time + delay));
        public void CancelInvoke () => Scene.invokes.RemoveAll(i => i.behaviour == this);

        internal void Call (string method, params object[] args) {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(this, args);
        }
    }

    public class Renderer : Component { }

    public class Material : Object {
        public Color color;
    }

    public class Collider : Component {
        public bool isTrigger;
        public Vector3 size;
        internal HashSet<Collider> inside = new();
    }

    public class Rigidbody : Component {
        public bool isKinematic;
        public Vector3 velocity;
        /// <summary>
        /// Torque does nothing here and bodies never rotate, unlike Unity.
        /// </summary>
        public void AddTorque (Vector3 torque, ForceMode mode) { }
    }

    public class RectTransform : Component {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }

    public static class Scene {
        public static List<GameObject> objects = new();
        internal static List<(MonoBehaviour behaviour, string method, float at)> invokes = new();
        static int frame;

        public static void Reset () {
            objects.Clear();
            invokes.Clear();
            frame = 0;
            Input.held = new bool[3];
            PlayerPrefs.Load();
        }

        internal static List<T> All<T> () => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        static void Each (string method, bool starting) {
            foreach (MonoBehaviour b in All<MonoBehaviour>()) {
                if (b.startCalled != starting && b.enabled && b.alive && b.gameObject.activeInHierarchy) {
                    b.startCalled = true;
                    b.Call(method);
                }
            }
        }

        /// <summary>
        /// Physics and trigger messages run after LateUpdate, whereas Unity steps physics before
        /// Update.
        /// </summary>
        public static void Frame () {
            frame++;
            Time.time = frame * Time.deltaTime;
            Each("Start", true);
            Each("Update", false);
            foreach (var i in invokes.ToList()) {
                if (i.at <= Time.time && invokes.Remove(i) && i.behaviour.alive) {
                    i.behaviour.Call(i.method);
                }
            }
            Each("LateUpdate", false);
            Physics();
            foreach (GameObject g in objects) {
                g.components.RemoveAll(c => !c.alive);
            }
            objects.RemoveAll(g => !g.alive);
            Input.last = (bool[]) Input.held.Clone();
        }

        /// <summary>
        /// Only gravity moves bodies: solid colliders never block each other, and triggers are
        /// axis-aligned boxes that fire for any collider pair, where Unity needs a Rigidbody on one
        /// side.
        /// </summary>
        static void Physics () {
            foreach (Rigidbody r in All<Rigidbody>()) {
                if (!r.isKinematic) {
                    r.velocity.y -= 9.81f * Time.deltaTime;
                    r.transform.position += r.velocity * Time.deltaTime;
                }
            }
            List<Collider> colliders = All<Collider>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger)) {
                foreach (Collider c in colliders.Where(c => c != trigger)) {
                    Vector3 d = N.Vector3.Abs(c.transform.position - trigger.transform.position) * 2;
                    bool inside = d.x < trigger.size.x && d.y < trigger.size.y && d.z < trigger.size.z;
                    if (inside && trigger.inside.Add(c)) {
                        trigger.gameObject.SendMessage("OnTriggerEnter", c);
                    } else if (!inside && trigger.inside.Remove(c)) {
                        trigger.gameObject.SendMessage("OnTriggerExit", c);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.UI {

    public class Text : Component {
        public string text = "";
        public Color color = new Color(0, 0, 0);
    }

    public class Image : Component {
        public Color color;
    }
}
