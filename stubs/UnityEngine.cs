// Stand-in for the Unity engine (UnityEngine and its Events, UI and EventSystems namespaces), with
// only the members that the scripts, the example and the tests call. There is no frame loop and no
// drawing: whoever plays the engine's part creates the objects, sets Time and Input, and calls the
// scripts' methods.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Ray { }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }

        public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)System.Math.PI / 180f;

        public static float Tan(float f) { return (float)System.Math.Tan(f); }

        public static float Clamp(float value, float min, float max) { return System.Math.Min(System.Math.Max(value, min), max); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float realtimeSinceStartup;
    }

    public static class Input
    {
        // The buttons that are down on this frame; the caller adds and clears them.
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();

        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
    }

    public static class Debug
    {
        public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }

        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            // Unity loads the level at the end of the frame; this stub only records the name and
            // empties the scene list at once.
            GameObject.scene.Clear();
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Vector3 center, Vector3 size, Color color)> wireCubes =
            new List<(Vector3 center, Vector3 size, Color color)>();

        public static void DrawWireCube(Vector3 center, Vector3 size) { wireCubes.Add((center, size, color)); }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Unity defers destruction to the end of the frame and can also destroy components. This
        /// stub removes a GameObject from the scene at once and ignores any other object.
        /// </summary>
        public static void Destroy(Object obj) { GameObject.scene.Remove(obj as GameObject); }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public static GameObject Find(string name) { return scene.FirstOrDefault(go => go.name == name); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;

        public Transform root { get { return parent == null ? this : parent.root; } }

        /// <summary>
        /// Unity also undoes rotation, scale and parent transforms here; this stub only subtracts
        /// the transform's own position.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 position) { return position - this.position; }
    }

    public class MonoBehaviour : Component { }

    public class Material
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetFloat(string name, float value) { properties[name] = value; }
        public Color GetColor(string name) { return (Color)properties[name]; }
        public float GetFloat(string name) { return (float)properties[name]; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Unity emits particles; this stub's Play only sets isPlaying.
        /// </summary>
        public void Play() { isPlaying = true; }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private System.Action listeners;

        public void AddListener(System.Action call) { listeners += call; }

        public void Invoke() { listeners?.Invoke(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        public static readonly System.Action<IPointerClickHandler, PointerEventData> pointerClickHandler =
            (handler, eventData) => handler.OnPointerClick(eventData);

        public static bool Execute<T>(GameObject target, PointerEventData eventData,
            System.Action<T, PointerEventData> functor)
        {
            List<T> handlers = target.components.OfType<T>().ToList();
            foreach (T handler in handlers)
            {
                functor(handler, eventData);
            }
            return handlers.Count > 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour, EventSystems.IPointerClickHandler
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();

        public void OnPointerClick(EventSystems.PointerEventData eventData) { onClick.Invoke(); }
    }
}
