// Stands in for the Unity engine: a plain scene of GameObjects and components, run frame by frame
// by Host, with only the members that the game's scripts, the example and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        static bool Alive(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;
        public static implicit operator bool(Object obj) => Alive(obj);
        public static bool operator ==(Object a, Object b) => Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// A destroyed GameObject, with its components and children, is gone from the scene at once;
        /// its components can still be read by whoever holds them.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unlike Unity, which destroys objects only after the current Update loop, the object
            // is marked and removed here, so later code in the same frame already sees it as gone.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                GameObject.all.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
                foreach (Transform child in go.transform)
                {
                    Destroy(child.gameObject);
                }
                go.transform.SetParent(null);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// Only the flag changes. Unlike Unity, no OnEnable or OnDisable runs, and a script
        /// activated for the first time gets Awake at the next Host.Frame rather than during this
        /// call.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds what the type requires first, then fills its null serialized arrays, lists and
        /// events with empty ones, as the serializer does.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }
            // The new component's Awake is not run here but at the next Host.Frame, whereas Unity
            // runs Awake inside AddComponent on an active object. Fields set right after
            // AddComponent, as Scene does, are therefore already in place when Awake runs.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var fieldType = field.FieldType;
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                if (!serialized || field.GetValue(component) != null)
                {
                    continue;
                }
                if (fieldType.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                }
                else if (typeof(UnityEventBase).IsAssignableFrom(fieldType) || fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(fieldType));
                }
            }
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The name must match exactly. Unlike Unity, a path with slashes is not resolved through
        /// parents.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>
        /// Calls the method of that name, public or not, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToList())
            {
                Host.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            // Searches itself and then its children depth first, inactive objects included, unlike
            // Unity's default, which returns only components on active objects.
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null)
                {
                    found = child.GetComponentInChildren<T>();
                }
            }
            return found;
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        /// <summary>
        /// A plain stored value. Setting a parent does not move it, and a child's position does not
        /// follow its parent's, unlike Unity's world position.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        /// <summary>
        /// Calls the method after that many seconds of scaled time.
        /// </summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
    }

    /// <summary>
    /// The host's loop: what the engine does each frame, and the clearing of a scene.
    /// </summary>
    public static class Host
    {
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

        /// <summary>
        /// One frame of dt real seconds: Awake, Start and Update of the active scripts, then the
        /// Invokes now due.
        /// </summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Each("Awake", m => !m.awake && (m.awake = true));
            Each("Start", m => !m.started && (m.started = true));
            Each("Update", m => true);
            foreach (var call in invokes.Where(c => c.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target)
                {
                    Call(call.target, call.method);
                }
            }
        }

        static void Each(string method, Func<MonoBehaviour, bool> due)
        {
            foreach (var script in GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (script && script.gameObject.activeInHierarchy && due(script))
                {
                    Call(script, method);
                }
            }
        }

        internal static void Call(Component target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }

        /// <summary>
        /// Destroys every object and sets time back to its start, before a new scene is built.
        /// </summary>
        public static void Clear()
        {
            GameObject.all.ToList().ForEach(Object.Destroy);
            invokes.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Mathf
    {
        public static float Abs(float value) => Math.Abs(value);
        public static int CeilToInt(float value) => (int)Math.Ceiling(value);

        /// <summary>
        /// A critically damped spring towards the target, solved exactly over the frame, so it
        /// settles in about smoothTime and never overshoots from rest.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float omega = 2f / smoothTime, offset = current - target;
            float decay = (float)Math.Exp(-omega * Time.deltaTime);
            float drift = (currentVelocity + omega * offset) * Time.deltaTime;
            currentVelocity = (currentVelocity - omega * drift) * decay;
            return target + (offset + drift) * decay;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Saved values, kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        static T Get<T>(string key, T empty) => saved.TryGetValue(key, out var value) && value is T found ? found : empty;
        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, "");
        public static void SetInt(string key, int value) => saved[key] = value;
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static void SetString(string key, string value) => saved[key] = value;
        public static void DeleteAll() => saved.Clear();
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Collider : Component
    {
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioSource : Component
    {
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unlike Unity, where isPlaying clears when the clip ends or Stop is called, nothing here
        /// ever sets it back to false.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public void Emit(int count) => particleCount += count;
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
        public bool blocksRaycasts { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke() => calls.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) => calls.ToList().ForEach(call => call(arg0));
    }
}

// ParkingZ.cs imports DOTween's namespace and uses nothing from it; a namespace with no type in
// it is not in the assembly, so it holds one.
namespace DG.Tweening
{
    internal class NamespaceMarker
    {
    }
}
