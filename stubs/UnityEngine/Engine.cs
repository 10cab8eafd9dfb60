// Stand-in for the Unity engine: time, input, levels, stored preferences, and the host's frame step
// with its plain box physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Always a fixed 0.02 s in this stub, whereas Unity reports the real length of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return Host.frame * 0.02f; } }
        public static float fixedTime { get { return time; } }
        /// <summary>
        /// Game time in this stub, whereas Unity measures real elapsed time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public static class Input
    {
        /// <summary>
        /// Returns the raw held value with no smoothing, and 0 for a name never set, whereas Unity
        /// smooths keyboard axes and throws an ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            Host.input.TryGetValue(axisName, out value);
            return value;
        }

        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0; }
        public static bool GetButtonDown(string buttonName) { return GetButton(buttonName) && !Host.held.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !GetButton(buttonName) && Host.held.Contains(buttonName); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// The level loads at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Host.levelToLoad = Host.levels.FindIndex(level => level.Key == name);
        }

        public static void LoadLevel(int index)
        {
            Host.levelToLoad = index;
        }

        public static void Quit()
        {
            Host.quit = true;
        }
    }

    /// <summary>
    /// Kept in a file in the working folder, which the next run reads.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";
        static Dictionary<string, string> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Only an explicit Save writes the file here, whereas Unity also writes the preferences
        /// when the application quits.
        /// </summary>
        public static void Save() { File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value)); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// What the engine itself does, and what only the host program calls: the levels in build
    /// order, the input held, the frame step and the quit flag.
    /// </summary>
    public static class Host
    {
        public static readonly Dictionary<string, float> input = new Dictionary<string, float>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        internal static int levelToLoad = -1;
        internal static int frame;
        internal static HashSet<string> held = new HashSet<string>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Registers a level in build order; build creates its objects.
        /// </summary>
        public static void AddLevel(string name, Action build)
        {
            levels.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>
        /// One frame of 0.02 s.
        /// </summary>
        public static void Step()
        {
            frame++;
            // Awake waits for the next Step after an object is made, whereas Unity calls it as the
            // object is created; an object built during one frame gets Awake and Start together on
            // the next.
            ForEachBehaviour(b => !b.awoken, b => { b.awoken = true; Call(b, "Awake", null); });
            ForEachBehaviour(b => b.awoken && !b.started, b => { b.started = true; Call(b, "Start", null); });
            // FixedUpdate runs once per frame here; Unity may run it zero or several times per
            // frame.
            ForEachBehaviour(b => b.started, b => Call(b, "FixedUpdate", null));
            Physics();
            ForEachBehaviour(b => b.started, b => Call(b, "Update", null));
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.gameObject.destroyed || (coroutine.frame < frame && !coroutine.routine.MoveNext()))
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach (GameObject go in toDestroy.ToArray())
            {
                Remove(go);
            }
            toDestroy.Clear();
            if (levelToLoad >= 0)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    Remove(go);
                }
                coroutines.Clear();
                contacts.Clear();
                Application.loadedLevel = levelToLoad;
                Application.loadedLevelName = levels[levelToLoad].Key;
                levelToLoad = -1;
                levels[Application.loadedLevel].Value();
            }
            held = new HashSet<string>(input.Where(pair => pair.Value != 0).Select(pair => pair.Key));
        }

        /// <summary>
        /// Calls the named method, private ones included, on every MonoBehaviour of the object.
        /// </summary>
        internal static void Send(GameObject go, string method, object value)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour) Call((MonoBehaviour)component, method, value);
            }
        }

        static void Call(MonoBehaviour behaviour, string method, object value)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                object[] arguments = info.GetParameters().Length == 0 ? null : new[] { value };
                info.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }

        /// <summary>
        /// Every enabled behaviour of an active object, objects made during the pass included.
        /// </summary>
        static void ForEachBehaviour(Func<MonoBehaviour, bool> filter, Action<MonoBehaviour> action)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (Component component in objects[i].components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.enabled && objects[i].live && filter(behaviour)) action(behaviour);
                }
            }
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform)
            {
                Remove(child.gameObject);
            }
            Send(go, "OnDestroy", null);
            go.destroyed = true;
            go.transform.parent = null;
            objects.Remove(go);
        }

        /// <summary>
        /// Moves the bodies, then sends the trigger and collision messages of the boxes in contact.
        /// </summary>
        static void Physics()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in objects.Where(go => go.live).ToArray())
            {
                Rigidbody body = go.rigidbody;
                if (body != null && !body.isKinematic)
                {
                    if (body.useGravity) body.velocity.y -= 9.81f * Time.fixedDeltaTime;
                    go.transform.position += body.velocity * Time.fixedDeltaTime;
                }
                Collider collider = go.collider;
                if (collider != null && collider.enabled) colliders.Add(collider);
            }
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (Touch(colliders[i], colliders[j])) touching.Add((colliders[i], colliders[j]));
                }
            }
            foreach ((Collider a, Collider b) in contacts)
            {
                if (touching.Contains((a, b)) || !a.gameObject.live || !b.gameObject.live) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                Send(a.gameObject, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? b : Hit(b, Vector3.zero));
                Send(b.gameObject, trigger ? "OnTriggerExit" : "OnCollisionExit", trigger ? a : Hit(a, Vector3.zero));
            }
            contacts = touching;
        }

        /// <summary>
        /// Boxes on different roots, one under a body, that overlap or touch within 0.01. A body
        /// pushed by a solid box leaves it along the axis of least overlap.
        /// </summary>
        static bool Touch(Collider a, Collider b)
        {
            if (Root(a.transform) == Root(b.transform)) return false;
            Rigidbody bodyA = Body(a.transform), bodyB = Body(b.transform);
            Rigidbody mover = bodyA != null && !bodyA.isKinematic ? bodyA : bodyB != null && !bodyB.isKinematic ? bodyB : null;
            bool trigger = a.isTrigger || b.isTrigger;
            if (bodyA == null && bodyB == null || !trigger && mover == null) return false;

            // Position and localScale alone give the box, so rotation and parent scale are
            // ignored, unlike Unity, whose box colliders turn and scale with the transform.
            Vector3 d = a.transform.position - b.transform.position;
            Vector3 reach = (a.transform.localScale + b.transform.localScale) * 0.5f;
            Vector3 overlap = new Vector3(reach.x - Math.Abs(d.x), reach.y - Math.Abs(d.y), reach.z - Math.Abs(d.z));
            if (overlap.x < -0.01f || overlap.y < -0.01f || overlap.z < -0.01f) return false;

            bool first = !contacts.Contains((a, b));
            if (trigger)
            {
                Send(a.gameObject, first ? "OnTriggerEnter" : "OnTriggerStay", b);
                Send(b.gameObject, first ? "OnTriggerEnter" : "OnTriggerStay", a);
                return true;
            }
            // The normal points from b to a along the axis of least overlap.
            float depth = Math.Min(overlap.x, Math.Min(overlap.y, overlap.z));
            Vector3 normal = depth == overlap.x ? new Vector3(Math.Sign(d.x), 0, 0)
                : depth == overlap.y ? new Vector3(0, Math.Sign(d.y), 0) : new Vector3(0, 0, Math.Sign(d.z));
            if (depth > 0)
            {
                Vector3 push = mover == bodyA ? normal : -normal;
                mover.transform.position += push * depth;
                mover.velocity -= push * Vector3.Dot(mover.velocity, push);
            }
            // No OnCollisionStay is sent in this stub, whereas Unity sends it each physics step
            // while solid colliders keep touching.
            if (first)
            {
                Send(a.gameObject, "OnCollisionEnter", Hit(b, normal));
                Send(b.gameObject, "OnCollisionEnter", Hit(a, -normal));
            }
            return true;
        }

        static Collision Hit(Collider other, Vector3 normal)
        {
            return new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { normal = normal } } };
        }

        static Transform Root(Transform transform)
        {
            return transform.parent == null ? transform : Root(transform.parent);
        }

        static Rigidbody Body(Transform transform)
        {
            return transform == null ? null : transform.GetComponent<Rigidbody>() ?? Body(transform.parent);
        }
    }
}
