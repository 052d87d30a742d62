// A plain stand-in for the Unity engine, not the engine itself: the game objects, components and
// value types that the scripts in src/ use, written from how they use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public GameObject parent;
        public readonly List<GameObject> children = new List<GameObject>();
        readonly List<Component> components = new List<Component>();

        public GameObject(string name) { this.name = name; }

        public Transform transform { get; } = new Transform();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        /// <summary>
        /// Only the flag changes. Unity would also call OnEnable or OnDisable on the object's
        /// scripts when its active state changes.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public void SetParent(GameObject newParent)
        {
            parent = newParent;
            // The object is not removed from an earlier parent's children, whereas reparenting in
            // Unity moves it out of the old parent.
            newParent.children.Add(this);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        // The object's own components first, then its children's.
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        class Timer
        {
            public string method;
            public double due;
            public float repeat;
        }

        readonly List<Timer> timers = new List<Timer>();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            timers.Add(new Timer { method = methodName, due = Time.time + time, repeat = repeatRate });

        public void CancelInvoke(string methodName) => timers.RemoveAll(timer => timer.method == methodName);

        // Host side: calls, by name, every Invoke that is due on the host's clock.
        public void RunDueInvokes()
        {
            foreach (var timer in timers.ToArray())
            {
                while (timers.Contains(timer) && timer.due <= Time.time)
                {
                    if (timer.repeat < 0)
                        timers.Remove(timer);
                    else
                        timer.due += timer.repeat;
                    GetType().GetMethod(timer.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
            }
        }
    }

    public class Transform
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;
    }

    public class Animator : Behaviour
    {
        // Host side: the triggers set and not yet taken by the host.
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class AudioSource : Behaviour
    {
        // Host side: the names of the sounds played since the host last cleared the list.
        public static readonly List<string> played = new List<string>();

        public float volume = 1;

        public void Play() { played.Add(gameObject.name); }

        /// <summary>
        /// Does nothing here, while Unity stops the clip that is playing. A sound stays in played
        /// until the host clears the list.
        /// </summary>
        public void Stop() { }
    }

    public class Canvas : Behaviour { }

    public class Sprite
    {
        public string name;
    }

    public class TextAsset
    {
        public string text;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }
}
