// Stand-in for the Unity engine (not rebuilt): a plain scene of game objects and components, run in
// frames of 0.02 s game time, with the messages, physics and scene loading the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        // Copies the object with its children and components. Fields of the copies that point into
        // the original's hierarchy point to the copies, and each renderer gets its own material.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            foreach (Object o in copies.Values)
            {
                foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object value = f.GetValue(o);
                    if (value is Material m)
                    {
                        f.SetValue(o, new Material { color = m.color });
                    }
                    else if (value is Object v && copies.ContainsKey(v))
                    {
                        f.SetValue(o, copies[v]);
                    }
                }
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copies[original] = copy;
            copy.components = original.components.Select(c => (Component)(copies[c] = (Object)c.MemberwiseClone())).ToList();
            copy.transform = (Transform)copies[original.transform];
            copy.transform.children = original.transform.children.Select(c => Copy(c.gameObject, copies).transform).ToList();
            return copy;
        }

        public static void Destroy(Object obj) => Host.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string other) => tag == other;
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// A tag that no object carries gives an empty array here; Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Repeat { owner = this, method = methodName, next = Host.clock + time, rate = repeatRate });
        public void CancelInvoke() => Host.invokes.RemoveAll(r => r.owner == this);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
        public Transform parent;
        internal List<Transform> children = new();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only the parent link changes: position stays a world value that does not follow the
        /// parent, unlike Unity, where a child moves with its parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }

        /// <summary>
        /// relativeTo is ignored and only the yaw wraps into 0 to 360; in Unity, Space.World turns
        /// the object about the world axes instead of its own.
        /// </summary>
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => eulerAngles = new Vector3(eulerAngles.x + x, (eulerAngles.y + y + 360) % 360, eulerAngles.z + z);

        // Moves along the object's own axes: its yaw turns the step.
        public void Translate(Vector3 step)
        {
            // Pitch and roll are left out, whereas Unity's Translate turns the step by the
            // object's full rotation.
            float sin = (float)Math.Sin(eulerAngles.y * Math.PI / 180), cos = (float)Math.Cos(eulerAngles.y * Math.PI / 180);
            position += new Vector3(step.x * cos + step.z * sin, step.y, step.z * cos - step.x * sin);
        }
    }

    // The host program's side: the build order, the loaded scene's objects and the frame loop.
    public static class Host
    {
        public static readonly List<(string name, Action build)> BuildOrder = new();
        public static int SceneIndex;
        public static bool HasQuit;
        internal static List<GameObject> objects = new();
        internal static List<Repeat> invokes = new();
        internal static List<Object> doomed = new();
        internal static float clock;
        static HashSet<MonoBehaviour> awoken = new(), started = new();
        static HashSet<(GameObject, GameObject)> touching = new();
        static int pending = -1;

        internal class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public float next, rate;
        }

        public static void Load(int index)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            invokes.Clear();
            awoken.Clear();
            started.Clear();
            touching.Clear();
            pending = -1;
            SceneIndex = index;
            Time.timeSinceLevelLoad = 0;
            BuildOrder[index].build();
        }

        internal static void Request(int index) => pending = index;

        // Runs one frame; true when it ended by loading a scene.
        public static bool Frame()
        {
            // Awake runs in the first frame after a script exists, not at once as in Unity, which
            // calls it when the component is added or instantiated on an active object.
            Scripts().Where(awoken.Add).ToList().ForEach(b => Send(b, "Awake"));
            Scripts().Where(started.Add).ToList().ForEach(b => Send(b, "Start"));
            Scripts().ForEach(b => Send(b, "FixedUpdate"));
            if (Time.timeScale > 0)
            {
                Step();
            }
            Scripts().ForEach(b => Send(b, "Update"));
            // A repeating call runs at most once a frame, when its time has come.
            foreach (Repeat r in invokes.Where(r => r.next <= clock).ToList())
            {
                r.next = clock + r.rate;
                Send(r.owner, r.method);
            }
            clock += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            doomed.OfType<GameObject>().ToList().ForEach(Remove);
            doomed.Clear();
            bool loads = pending >= 0;
            if (loads)
            {
                Load(pending);
            }
            return loads;
        }

        // An exception in a click or a message is logged, as the engine's console does.
        public static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                e = e.InnerException ?? e;
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }

        static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && target.enabled)
            {
                Call(() => m.Invoke(target, args));
            }
        }

        static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
            invokes.RemoveAll(r => r.owner.gameObject == o);
            o.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            o.transform.SetParent(null);
        }

        // Moves agents and bodies, then sends the touches: two bodies touch while their distance is
        // under the mean of their sizes.
        static void Step()
        {
            List<GameObject> bodies = objects.Where(o => o.activeInHierarchy).ToList();
            bodies.ForEach(o => o.GetComponent<NavMeshAgent>()?.Move());
            bodies.RemoveAll(o => o.GetComponent<Rigidbody>() == null);
            bodies.ForEach(o => o.GetComponent<Rigidbody>().Move());
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Count; i++)
            {
                foreach (GameObject b in bodies.Skip(i + 1))
                {
                    GameObject a = bodies[i];
                    // Only objects with a Rigidbody are tested, and a touch depends on distance
                    // alone; Unity also needs a collider on each object.
                    if ((a.transform.position - b.transform.position).magnitude < (a.transform.localScale.x + b.transform.localScale.x) / 2)
                    {
                        string message = touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                        now.Add((a, b));
                        Touch(a, b, message);
                        Touch(b, a, message);
                    }
                }
            }
            touching = now;
        }

        static void Touch(GameObject self, GameObject other, string message)
        {
            var contact = new ContactPoint { normal = (self.transform.position - other.transform.position).normalized };
            self.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, new Collision { gameObject = other, contacts = new[] { contact } }));
        }
    }
}
