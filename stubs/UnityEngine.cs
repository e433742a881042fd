// Stand-in for Unity, TextMesh Pro and Unity UI: what src/ calls, and a player loop (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2 { public static Vector2 zero => default; }
    public record struct Vector3(float x, float y, float z) { public static Vector3 forward => new(0, 0, 1); }
    public record struct Color(float r, float g, float b, float a);
    public record struct Bounds(Vector3 center);
    public record struct LayerMask(int value) { public static implicit operator int(LayerMask mask) => mask.value; }
    public class SerializeField : Attribute { }
    public class AudioClip { }
    public class Collider2D : Component { }

    public static class Mathf
    {
        public static float Cos(float f) => MathF.Cos(f);
        public static float Sin(float f) => MathF.Sin(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time { public static float timeScale = 1, deltaTime; }

    public static class Input
    {
        internal static bool click;
        /// <summary>
        /// PlayerPrefs values stay in memory for the process only, unlike Unity, which writes them
        /// to disk.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new();
        public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public class GameObject
    {
        internal readonly List<Component> components = new();
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public GameObject()
        {
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            components.Add(new T { gameObject = this });
            return (T)components[^1];
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 position;

        /// <summary>
        /// Only the axis's z part is used, and it scales the angle without being normalised; x and
        /// y are dropped. Unity rotates about the full normalised axis.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float radians = angle * axis.z * MathF.PI / 180, x = position.x - point.x, y = position.y - point.y;
            float cos = MathF.Cos(radians), sin = MathF.Sin(radians);
            position = new(point.x + x * cos - y * sin, point.y + x * sin + y * cos, position.z);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius;
        public Bounds bounds => new(transform.position);

        internal bool Overlaps(Vector3 center, float otherRadius) =>
            MathF.Pow(center.x - bounds.center.x, 2) + MathF.Pow(center.y - bounds.center.y, 2) < MathF.Pow(radius + otherRadius, 2);
    }

    public static class Physics2D
    {
        // Only over distance 0, as src/ casts.
        public static bool CircleCast(Vector3 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Engine.Colliders().Any(c => (layerMask >> c.gameObject.layer & 1) == 1 && c.Overlaps(origin, radius));
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Camera : Component
    {
        public Color backgroundColor;
        /// <summary>
        /// Any camera counts, and First throws when there is none. Unity looks for an enabled
        /// camera tagged MainCamera and gives null when there is none.
        /// </summary>
        public static Camera main => Engine.objects.SelectMany(o => o.components.OfType<Camera>()).First();
    }

    public class SpriteRenderer : Component { public Color color; }

    // The player loop; the host's BuildScene makes a scene's objects.
    public static class Engine
    {
        public static Action<int> BuildScene;

        internal static readonly List<GameObject> objects = new();
        internal static int? sceneToLoad;
        private static readonly Dictionary<IEnumerator, float> coroutines = new();
        private static List<(CircleCollider2D, CircleCollider2D)> overlaps = new();

        public static void LoadScene(int sceneBuildIndex)
        {
            objects.Clear();
            coroutines.Clear();
            overlaps.Clear();
            sceneToLoad = null;
            BuildScene(sceneBuildIndex);
            Send(objects, "Awake");
            Send(objects, "Start");
        }

        public static void Frame(float seconds, bool click = false)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Input.click = click;
            Send(objects, "Update");

            var now = (from a in Colliders() from b in Colliders() where a != b && a.Overlaps(b.bounds.center, b.radius) select (a, b)).ToList();
            foreach (var (a, b) in overlaps.Except(now)) Send(new[] { a.gameObject }, "OnTriggerExit2D", b);
            overlaps = now;

            foreach (IEnumerator routine in coroutines.Keys.ToList()) if ((coroutines[routine] -= Time.deltaTime) <= 0) Resume(routine);
            if (sceneToLoad is int index) LoadScene(index);
        }

        // Runs a coroutine to its next yield; keeps it, with its wait, till it ends.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines[routine] = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
            else coroutines.Remove(routine);
        }

        internal static IEnumerable<CircleCollider2D> Colliders() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<CircleCollider2D>());

        // Calls a private message, as Unity does.
        private static void Send(IEnumerable<GameObject> targets, string message, params object[] arguments)
        {
            // Methods of that name that are public are skipped here, whereas Unity calls public
            // message methods as well.
            foreach (MonoBehaviour behaviour in targets.Where(o => o.activeSelf).ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()))
                behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, arguments);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.UI { }

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component { public string text; }
}
