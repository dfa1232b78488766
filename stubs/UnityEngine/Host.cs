// Stand-in for the Unity engine: the frame loop and the host's calls. These calls are the stand-in's
// only additions to the engine's surface: register a scene's builder, make a prefab that is not
// live, press or release a key, start or end a contact between two colliders, step frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        internal static string activeScene = "", nextScene;
        static bool building;

        /// <summary>SceneManager.LoadScene(name) builds the scene anew with this builder.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>An object that is never awoken or updated; Instantiate makes live copies.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void Press(KeyCode key) => Input.Press(key);

        public static void Release(KeyCode key) => Input.Release(key);

        /// <summary>The colliders of a and b start touching: both get OnTriggerEnter2D when either
        /// is a trigger, OnCollisionEnter2D otherwise.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (Touching(ca) && Touching(cb) && !contacts.Contains((cb, ca)) && contacts.Add((ca, cb)))
                Contact(ca, cb, "Enter");
        }

        public static void Untouch(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (contacts.Remove((ca, cb)) || contacts.Remove((cb, ca)))
                Contact(ca, cb, "Exit");
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        static void Frame()
        {
            if (nextScene != null)
                Load();
            Time.frameCount++;
            Time.clock += Time.deltaTime;
            foreach (var b in Scripts())
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Call("Start");
                }
            Each("FixedUpdate");
            Physics();
            Each("Update");
            Coroutine.Tick();
            Each("LateUpdate");
            Input.EndFrame();
            foreach (var o in doomed.ToArray())
                Kill(o);
            doomed.Clear();
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

        static void Each(string message)
        {
            foreach (var b in Scripts())
                if (b.started && b.enabled && b && b.gameObject.activeInHierarchy)
                    b.Call(message);
        }

        /// <summary>Moves each body by its velocity (no gravity, no solver) and ends the contacts
        /// of colliders that went off.</summary>
        static void Physics()
        {
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Rigidbody2D>() is Rigidbody2D body && body.simulated && body.bodyType != RigidbodyType2D.Static)
                {
                    var move = body.velocity * Time.deltaTime;
                    var p = go.transform.position;
                    if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) == 0)
                        p.x += move.x;
                    if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) == 0)
                        p.y += move.y;
                    go.transform.position = p;
                    if ((body.constraints & RigidbodyConstraints2D.FreezeRotation) == 0)
                        go.transform.rotation.eulerAngles.z += body.angularVelocity * Time.deltaTime;
                }
            foreach (var (a, b) in contacts.ToArray())
                if (!Touching(a) || !Touching(b))
                {
                    contacts.Remove((a, b));
                    Contact(a, b, "Exit");
                }
        }

        static bool Touching(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Contact(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase + "2D", b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnTrigger" + phase + "2D", a, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                a.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = b }, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnCollision" + phase + "2D", new Collision2D { collider = a }, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Awakes the scripts of an active, live object and its children.</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.live || !go.activeInHierarchy)
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
            foreach (var child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        static void Kill(Object o)
        {
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach (var c in go.components)
                    c.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
                c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        /// <summary>Destroys every object of the scene, then builds the next one and awakes it.</summary>
        static void Load()
        {
            foreach (var go in objects.ToArray())
                Kill(go);
            contacts.Clear();
            activeScene = nextScene;
            nextScene = null;
            building = true;
            scenes[activeScene]();
            building = false;
            foreach (var go in objects.ToArray())
                Wake(go);
        }
    }
}
