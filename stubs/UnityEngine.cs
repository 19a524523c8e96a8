// Stand-in for the Unity engine (UnityEngine), which can't run here: only the members that the
// game's scripts, the example and the tests call. Nothing is rendered and no sound is heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // The engine's test for a live object, as in "if (label)".
        public static implicit operator bool (Object o)
        {
            return !ReferenceEquals (o, null);
        }
    }

    public class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject> ();
        readonly List<Component> components = new List<Component> ();

        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform { get; }

        public GameObject (string name)
        {
            this.name = name;
            transform = AddComponent<Transform> ();
            all.Add (this);
        }

        public T AddComponent<T> () where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add (component);
            return component;
        }

        public T GetComponent<T> ()
        {
            return GetComponents<T> ().FirstOrDefault ();
        }

        public T[] GetComponents<T> ()
        {
            return components.OfType<T> ().ToArray ();
        }

        public void SetActive (bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Calls the named method, private or not, on every script of the object, as the engine does
        /// for Awake, Start, Update and the trigger calls.
        /// </summary>
        public void SendMessage (string methodName, object value = null)
        {
            foreach (var component in components.ToArray ())
            {
                var method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke (component, value == null ? null : new[] { value });
            }
        }

        internal static GameObject FindLastWithTag (string tag)
        {
            return all.LastOrDefault (o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public bool CompareTag (string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 forward = new Vector3 (0, 0, 1);

        // Positions are taken as they are: the stand-in has no hierarchy of spaces.
        public void LookAt (Transform target)
        {
            forward = target.localPosition - localPosition;
        }

        public void Translate (Vector3 translation)
        {
            localPosition = localPosition + translation;
        }

        public void Rotate (Vector3 axis, float angle)
        {
            localEulerAngles = localEulerAngles + axis * angle;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3 (float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
        public static Vector3 down { get { return new Vector3 (0, -1, 0); } }

        public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

        public override string ToString ()
        {
            return string.Format ("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    public class Camera : Component
    {
        // The camera on the object tagged "MainCamera"; the newest such object where there are several.
        public static Camera main { get { return GameObject.FindLastWithTag ("MainCamera")?.GetComponent<Camera> (); } }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Collider : Component { }

    // Blank placeholders for art and sound: a name and nothing else.
    public class Sprite : Object { }

    public class AudioClip : Object { }

    /// <summary>
    /// There is no speaker here: each sound that starts is reported through Debug.Log.
    /// </summary>
    public class AudioSource : Component
    {
        public float spatialBlend;
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;

        public void Play ()
        {
            Debug.Log ("Sound: " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot (AudioClip clip)
        {
            Debug.Log ("Sound: " + clip.name);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random ();

        // As in the engine, the upper bound of the int version is never returned.
        public static int Range (int min, int max)
        {
            return random.Next (min, max);
        }
    }

    public static class Time
    {
        // Set by the host (the example) as the frame time.
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log (object message)
        {
            Console.WriteLine (message);
        }

        public static void LogError (object message)
        {
            Console.Error.WriteLine (message);
        }
    }

    /// <summary>
    /// Saved values, kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

        public static int GetInt (string key, int defaultValue = 0)
        {
            return ints.TryGetValue (key, out var value) ? value : defaultValue;
        }

        public static void SetInt (string key, int value)
        {
            ints [key] = value;
        }

        public static bool HasKey (string key)
        {
            return ints.ContainsKey (key);
        }

        public static void DeleteAll ()
        {
            ints.Clear ();
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute (string header) { }
    }
}
