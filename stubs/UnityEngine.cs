// Stand-in for the Unity engine, which is not rebuilt here: only the types and members that the
// scripts in src/ call, plus the host's part (Host: the scene's objects and one call that runs a
// frame, Input.SetKey to hold a key).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            started.Clear();
            Input.held.Clear();
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        // Start once per behaviour, then FixedUpdate and Update, then every coroutine that was
        // running before this frame resumes once.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<IEnumerator> running = new List<IEnumerator>(coroutines);
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, whatever deltaTime is. Unity runs it
            // on its fixed time step, which can be zero or several times per frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    Call(behaviour, message);
                }
            }
            // A coroutine keeps running here after its object is turned off. Unity stops all of a
            // GameObject's coroutines when the object is deactivated.
            foreach (IEnumerator routine in running)
            {
                if (!routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
            Time.frameCount++;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects)
            {
                if (gameObject.activeSelf)
                {
                    behaviours.AddRange(gameObject.GetComponents<MonoBehaviour>());
                }
            }
            return behaviours;
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(behaviour, null);
        }
    }

    public class GameObject
    {
        public string name;
        public bool activeSelf = true;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Host.objects.Find(o => o.activeSelf && o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here. In Unity, deactivating an object also deactivates its
            // children in the hierarchy and stops the object's coroutines.
            activeSelf = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(component => component is T);
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }
    }

    public class Component
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            parent.children.Add(this);
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            // relativeTo is ignored here, and the offset is always added along world axes. Unity's
            // default Space.Self moves along the transform's own rotated axes.
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Light : Component
    {
        public float intensity;
        public Color color;
    }

    public class AudioSource : Component
    {
        public float volume;
        public float pitch;
    }

    public class ParticleSystem : Component
    {
        private float rate;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get { return system.rate; }
                set { system.rate = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve { constant = constant };
            }
        }
    }

    public class Material
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Color GetColor(string name)
        {
            return colors.GetValueOrDefault(name);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.GetValueOrDefault(name);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360f + 540f) % 360f - 180f;
            return a + delta * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Alpha1 = 49,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class ExecuteInEditMode : Attribute
    {
    }
}
