// Stand-in for the Unity engine: the components the game uses. No rendering, no physics solver:
// text and sounds go to the console, bodies only move by their velocity (see Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string other) => gameObject.CompareTag(other);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Coroutine.running.Add(c);
            c.Run();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Coroutine.running)
                if (c.owner == this)
                    c.done = true;
        }

        public static void print(object message) => Debug.Log(message);

        /// <summary>Calls a message by name, found on the most derived type that declares it,
        /// private ones included; one that returns IEnumerator runs as a coroutine.</summary>
        internal bool Call(string name, object value = null)
        {
            var key = (GetType(), name);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
                messages[key] = method;
            }
            if (method == null)
                return false;
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                StartCoroutine(routine);
            return true;
        }
    }

    public class Transform : Component
    {
        Vector3 pos;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Transform parentTransform;

        /// <summary>Children move with their parent.</summary>
        public Vector3 position
        {
            get => pos;
            set
            {
                var delta = value - pos;
                pos = value;
                foreach (var child in children)
                    child.position += delta;
            }
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyConstraints2D constraints;
        public bool simulated = true;

        /// <summary>
        /// Mass is ignored here, as if it were 1; Unity divides the force by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public bool usedByEffector;
    }

    public class Collision2D
    {
        /// <summary>The other collider of the contact.</summary>
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera on the object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                // The camera's own enabled flag is not checked here; Unity's Camera.main takes
                // only enabled cameras.
                foreach (var go in Host.objects)
                    if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent<Camera>() is Camera cam)
                        return cam;
                return null;
            }
        }
    }

    /// <summary>Plays to the console: a line for each sound or track started.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() => Debug.Log((loop ? "[music] " : "[sound] ") + clip.name);

        /// <summary>Silence prints nothing.</summary>
        public void Stop() { }

        public void PlayOneShot(AudioClip shot) => Debug.Log("[sound] " + shot.name);
    }

    /// <summary>Shows its text on the console whenever a new, non-empty text is set.</summary>
    public class TextMesh : Component
    {
        string shown = "";

        public string text
        {
            get => shown;
            set
            {
                if (value != shown && value != "")
                    Debug.Log("[" + name + "] " + value);
                shown = value;
            }
        }
    }
}
