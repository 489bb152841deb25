// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which can't be
// had here. Only the members the scripts call, under Unity's names, with plain behaviour: the object model,
// a frame loop that the host's part drives with Engine.Frame(), coroutines on scaled time, a simple
// Rigidbody2D step, PlayerPrefs kept in a file. Nothing is drawn or heard, and contacts are not detected:
// the host's part sends them with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's part of the engine: runs frames and holds the loaded scene.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> coroutines = new();
        static readonly List<GameObject> doomed = new();
        internal static int? sceneToLoad;
        internal static int frame;
        internal static double now;

        /// <summary>Set by Application.Quit: no more frames run.</summary>
        public static bool quit;

        /// <summary>Clears the scene, time, input and volume, as at a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) go.Remove();
            coroutines.Clear(); doomed.Clear();
            sceneToLoad = null; quit = false; frame = 0; now = 0;
            Time.timeScale = 1; Time.deltaTime = 0;
            AudioListener.volume = 1;
            Input.Clear();
        }

        /// <summary>Takes an object out of the scene to serve as a prefab for Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var t in go.transform.Hierarchy()) objects.Remove(t.gameObject);
            return go;
        }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, OnGUI, then destroys and a
        /// pending scene load.</summary>
        public static void Frame()
        {
            if (quit) return;
            frame++;
            // Every frame counts as exactly 1/60 s times timeScale, unlike Unity, where deltaTime
            // follows the real frame time.
            Time.deltaTime = 1f / 60 * Time.timeScale;
            now += Time.deltaTime;
            Send("Start", started: false);
            // FixedUpdate runs once per frame and not at all while timeScale is 0, unlike Unity,
            // which runs it on its own fixed timestep, zero or several times a frame.
            if (Time.timeScale > 0)
            {
                Send("FixedUpdate", started: true);
                Physics2D.Step(Time.deltaTime);
            }
            Send("Update", started: true);
            foreach (var c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.Ready() && !c.Advance()) coroutines.Remove(c);
            Send("OnGUI", started: true);
            Input.EndFrame();

            foreach (var go in doomed.ToArray()) go.Remove();
            doomed.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                foreach (var go in objects.ToArray()) go.Remove();
                coroutines.Clear();
                SceneManager.Open(index);
            }
        }

        static void Send(string message, bool started)
        {
            foreach (var go in objects.ToArray())
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy && b.enabled && !b.destroyed && b.started == started)
                    {
                        b.started = true;
                        b.Call(message, null);
                    }
        }

        /// <summary>
        /// Only GameObjects can be destroyed here; destroying a component does nothing, unlike
        /// Unity, which removes it.
        /// </summary>
        internal static void Destroy(GameObject go) => doomed.Add(go);
    }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>False when null or destroyed.</summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Destroys a GameObject at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) Engine.Destroy(go);
        }

        /// <summary>A copy of the object, its components and children, named "&lt;name&gt;(Clone)".</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The rotation argument is ignored and only a GameObject can be copied, unlike Unity,
            // which also clones components and applies the rotation.
            var copy = (original as GameObject).Clone(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            return copy as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public Transform transform { get; }
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
            foreach (var type in components) Add((Component)Activator.CreateInstance(type));
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Deactivating stops the coroutines of the object's behaviours and of its children's.</summary>
        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity, which calls them when activity
            // changes.
            activeSelf = value;
            if (!value) Engine.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            foreach (var t in transform.Hierarchy())
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        /// <summary>Calls the method of that name, public or private, on every MonoBehaviour of an active
        /// object, passing value where it takes a parameter.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            // An object with no matching method gets nothing and no error, unlike Unity's default
            // SendMessage, which logs an error when no receiver is found.
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) { layer = layer, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Where(c => c is not Transform)) copy.Add(c.Copy());
            foreach (var child in transform.children.ToArray()) child.gameObject.Clone(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            foreach (var t in transform.Hierarchy().ToArray())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(t.gameObject);
            }
            transform.parent = null;
            Engine.coroutines.RemoveAll(c => c.owner.destroyed);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        /// <summary>Runs the routine to its first yield at once, then on after each wait.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            if (c.Advance()) Engine.coroutines.Add(c);
            return c;
        }

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

        internal void Call(string message, object value)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        double until = -1;
        int frame;

        internal bool Ready() => until >= 0 ? Engine.now >= until - 1e-6 : Engine.frame > frame;

        internal bool Advance()
        {
            if (!routine.MoveNext()) return false;
            // Any yield other than WaitForSeconds resumes in the next frame. That includes
            // WaitForEndOfFrame, which Unity resumes at the end of the same frame, and a yielded
            // Coroutine, which Unity waits on until it finishes.
            until = routine.Current is WaitForSeconds wait ? Engine.now + wait.seconds : -1;
            frame = Engine.frame;
            return true;
        }
    }

    /// <summary>Resumes after that many seconds of scaled time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Resumes in the next frame.</summary>
    public sealed class WaitForEndOfFrame { }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>The host's part sets it; localPosition then stays relative to it.</summary>
        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            // Adds the parent's position only, ignoring the parent's scale and rotation, which
            // Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>This transform, then its children, depth first.</summary>
        internal IEnumerable<Transform> Hierarchy() => children.ToArray().SelectMany(c => c.Hierarchy()).Prepend(this);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);

        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? this / m : zero;
        }

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        /// <summary>t is clamped to 0..1.</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float xMin => x;
        public float xMax => x + width;
        public float yMin => y;
        public float yMax => y + height;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0, 1);

        /// <summary>Goes 0 to length and back as t grows.</summary>
        public static float PingPong(float t, float length)
        {
            float r = t - MathF.Floor(t / (length * 2)) * length * 2;
            return length - MathF.Abs(r - length);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        /// <summary>1/60 s times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.now;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>The host's part presses buttons and sets axes; a press holds for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> pressed = new();
        static readonly Dictionary<string, float> axes = new();

        public static void Press(string button) => pressed.Add(button);
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        internal static void EndFrame() => pressed.Clear();
        internal static void Clear() { pressed.Clear(); axes.Clear(); }

        public static bool GetButtonDown(string button) => pressed.Contains(button);
        public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
        public static float GetAxisRaw(string axis) => GetAxis(axis);
        public static bool anyKeyDown => pressed.Count > 0;
    }

    /// <summary>Kept in a file beside the program, so a save outlives the run.</summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Write() => File.WriteAllLines(path, Prefs.Select(p => $"{p.Key}={p.Value}"));

        public static int GetInt(string key, int defaultValue = 0) => Prefs.GetValueOrDefault(key, defaultValue);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        /// <summary>
        /// Each set writes the file at once, unlike Unity, which writes to disk on PlayerPrefs.Save
        /// or on quit.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value; Write(); }
        public static void DeleteAll() { Prefs.Clear(); Write(); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float mass = 1;
        public float gravityScale = 1;
        Vector2 force;
        bool kinematic;

        /// <summary>A kinematic body moves by its velocity only; becoming kinematic stops it.</summary>
        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = Vector2.zero; }
        }

        public void AddForce(Vector2 force) => this.force += force;

        internal void Step(float dt)
        {
            if (!kinematic)
            {
                velocity += (force / mass + new Vector2(0, -9.81f * gravityScale)) * dt;
                velocity = velocity / (1 + drag * dt);
            }
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Centred on the transform position with no offset or scale applied, unlike Unity, which
        /// includes both in the bounds.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position, size);
    }

    /// <summary>What the host's part sends with OnCollision...2D.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    public static class Physics2D
    {
        /// <summary>The first enabled collider on an active object in a layer of the mask within the circle.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.objects.Where(go => go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
                .SelectMany(go => go.components.OfType<Collider2D>())
                .FirstOrDefault(c => c.enabled && Vector2.Distance(point, Closest(c.bounds, point)) <= radius);

        static Vector2 Closest(Bounds b, Vector2 p) => new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));

        internal static void Step(float dt)
        {
            foreach (var go in Engine.objects.ToArray())
                if (go.activeInHierarchy) go.GetComponent<Rigidbody2D>()?.Step(dt);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor = new Color(0.5f, 0.85f, 1);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>The first enabled camera.</summary>
        public static Camera main => Engine.objects.Where(go => go.activeInHierarchy)
            .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>Orthographic, from the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * pixelWidth / pixelHeight;
            return new Vector3(transform.position.x + (p.x / pixelWidth * 2 - 1) * halfWidth,
                transform.position.y + (p.y / pixelHeight * 2 - 1) * halfHeight, transform.position.z + p.z);
        }
    }

    /// <summary>Keeps the parameter values that are set.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, int> values = new();
        public void SetTrigger(string name) => values[name] = 1;
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => values[name] = value;
        public bool GetBool(string name) => values.GetValueOrDefault(name) != 0;
        public int GetInteger(string name) => values.GetValueOrDefault(name);

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.values = new Dictionary<string, int>(values);
            return copy;
        }
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    /// <summary>No sound device: nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        float level = 1;
        public AudioClip clip;

        /// <summary>Clamped to 0..1.</summary>
        public float volume { get => level; set => level = Mathf.Clamp01(value); }
        /// <summary>Set by Play; with no clip time kept, it stays set.</summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
    }

    public static class AudioListener
    {
        static float level = 1;
        /// <summary>Clamped to 0..1.</summary>
        public static float volume { get => level; set => level = Mathf.Clamp01(value); }
    }

    /// <summary>No renderer: nothing is drawn.</summary>
    public static class GUI
    {
        public static Color color = new Color(1, 1, 1);
        public static int depth;
        public static void DrawTexture(Rect position, Texture2D image) { }
    }

    public class AudioClip : Object { }
    public class Texture2D : Object { }
    public class AnimationCurve { }
    public class GUISkin : Object { }
    public class Font : Object { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static int active;

        /// <summary>Raised once a load has cleared the old scene: the host's part builds the new one.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>At the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;

        internal static void Open(int index)
        {
            active = index;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
