// Stand-in for the Unity engine's player loop: what the engine does between the scripts' messages
// (waking objects, frames, coroutines, moving and turning rigidbodies, destroying, loading scenes,
// contacts).
// The host in example/ calls it in place of the engine; the scripts never do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody> rigidbodies = new List<Rigidbody>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<GameObject> built = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> buildIndexes = new Dictionary<int, string>();
        static readonly Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        internal static bool building;

        /// <summary>The name of the scene loaded last.</summary>
        public static string sceneName;

        /// <summary>Registers the code that builds a scene, under its name and build index.</summary>
        public static void AddScene(string name, int buildIndex, Action build)
        {
            builders[name] = build;
            buildIndexes[buildIndex] = name;
        }

        internal static string SceneAt(int buildIndex)
        {
            return buildIndexes.TryGetValue(buildIndex, out string name) ? name : "#" + buildIndex;
        }

        internal static AsyncOperation RequestScene(string key)
        {
            pendingScene = key;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>
        /// One frame: pending Starts, Updates, coroutines, rigidbodies, destroys, a scene load.
        /// Returns whether it loaded a scene.
        /// </summary>
        public static bool Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            // realtimeSinceStartup advances by the same step as Time.time, unlike Unity, where it
            // follows the wall clock.
            Time.realtimeSinceStartup += Time.deltaTime;
            RunStarts();
            // Only Update is sent each frame. There is no FixedUpdate or LateUpdate here, and
            // rigidbodies move after Update and coroutines, whereas Unity steps physics before
            // Update.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.live && !mb.destroyed)
                {
                    Send(mb, "Update");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (c.Ready)
                    {
                        c.Advance();
                    }
                }
            }
            // Each rigidbody moves once per frame by deltaTime under gravity and its own velocity.
            // Unlike Unity, there is no fixed timestep, drag or collision, and contacts arise only
            // when the host calls Contact.
            foreach (Rigidbody rb in rigidbodies.ToArray())
            {
                if (!rb.destroyed && rb.gameObject.activeInHierarchy)
                {
                    if (rb.useGravity)
                    {
                        rb.velocity += Physics.gravity * Time.deltaTime;
                    }
                    rb.transform.position += rb.velocity * Time.deltaTime;
                    if (rb.angularVelocity != Vector3.zero)
                    {
                        float degrees = rb.angularVelocity.magnitude * Mathf.Rad2Deg * Time.deltaTime;
                        rb.transform.rotation = Quaternion.AngleAxis(degrees, rb.angularVelocity) * rb.transform.rotation;
                    }
                }
            }
            FlushDestroys();
            // A requested scene is built and awoken in full at the end of this frame, and its
            // AsyncOperation is done at once. In Unity, an asynchronous load can take several
            // frames.
            return pendingScene != null && LoadNow();
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour mb = pendingStart[0];
                pendingStart.RemoveAt(0);
                if (!mb.started && mb.live && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static bool LoadNow()
        {
            string key = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            if (!builders.TryGetValue(key, out Action build))
            {
                Debug.LogError("Scene '" + key + "' couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            List<GameObject> doomed = objects.FindAll(go => go.transform.parent == null && !go.transform.root.gameObject.keepOnLoad);
            DestroyNow(doomed);
            sceneName = key;
            building = true;
            built.Clear();
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            Debug.Log("Scene loaded: " + key);
            foreach (GameObject go in built.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && go.activeInHierarchy)
                        {
                            Wake(mb);
                        }
                    }
                }
            }
            built.Clear();
            FlushDestroys();
            operation.isDone = true;
            return true;
        }

        /// <summary>Destroys every object, those kept across loads too, and sets the clock back: a fresh world.</summary>
        public static void Reset()
        {
            DestroyNow(objects.FindAll(go => go.transform.parent == null));
            objects.Clear();
            behaviours.Clear();
            rigidbodies.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            builders.Clear();
            buildIndexes.Clear();
            pendingScene = null;
            sceneName = null;
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Input.touches = new Touch[0];
            Input.keys.Clear();
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            else if (c is Rigidbody rb)
            {
                rigidbodies.Add(rb);
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.live && mb.gameObject.activeInHierarchy && !mb.destroyed)
            {
                Enable(mb);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.live = true;
            Send(mb, "OnEnable");
            if (!mb.started && !pendingStart.Contains(mb))
            {
                pendingStart.Add(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (building || was == now)
            {
                return;
            }
            if (now)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.live)
                {
                    mb.live = false;
                    Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                List<GameObject> doomed = new List<GameObject>(destroyQueue);
                destroyQueue.Clear();
                DestroyNow(doomed);
            }
        }

        static void DestroyNow(List<GameObject> doomed)
        {
            foreach (GameObject go in doomed)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
            }
            foreach (GameObject go in doomed)
            {
                if (!go.destroyed)
                {
                    go.transform.parentField?.children.Remove(go.transform);
                    Kill(go);
                }
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                    mb.StopAllCoroutines();
                    behaviours.Remove(mb);
                }
                if (c is Rigidbody rb)
                {
                    rigidbodies.Remove(rb);
                }
                if (c is Collider col)
                {
                    foreach (var key in new List<(Collider, Collider)>(contacts.Keys))
                    {
                        if (key.Item1 == col || key.Item2 == col)
                        {
                            contacts.Remove(key);
                        }
                    }
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
        }

        /// <summary>Calls a script message by name, private ones and those of base classes too.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == args.Length)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Sends a message to every awake script, as the engine does for application events.</summary>
        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.destroyed)
                {
                    Send(mb, message, args);
                }
            }
        }

        /// <summary>
        /// The host reports that two objects begin or end touching: triggers when either collider was
        /// a trigger as the contact began, else a collision.
        /// </summary>
        public static void Contact(GameObject a, GameObject b, bool begin)
        {
            Collider ca = a.GetComponent<Collider>();
            Collider cb = b.GetComponent<Collider>();
            // Unlike Unity, neither object needs a Rigidbody for these messages to be sent.
            if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy)
            {
                return;
            }
            bool trigger;
            if (begin)
            {
                trigger = ca.isTrigger || cb.isTrigger;
                contacts[(ca, cb)] = trigger;
            }
            else if (contacts.TryGetValue((ca, cb), out trigger))
            {
                contacts.Remove((ca, cb));
            }
            else
            {
                return;
            }
            // Ending a non-trigger contact sends nothing, and no Stay message is ever sent, unlike
            // Unity, which also sends OnCollisionExit and the Stay messages.
            if (trigger)
            {
                string message = begin ? "OnTriggerEnter" : "OnTriggerExit";
                SendAll(a, message, cb);
                SendAll(b, message, ca);
            }
            else if (begin)
            {
                SendAll(a, "OnCollisionEnter", new Collision(cb));
                SendAll(b, "OnCollisionEnter", new Collision(ca));
            }
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                // Only live scripts receive the message, whereas Unity also sends trigger and
                // collision messages to disabled scripts.
                if (c is MonoBehaviour mb && mb.live && !mb.destroyed)
                {
                    Send(mb, message, arg);
                }
            }
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (Object o in map.Values)
            {
                if (o is Component c)
                {
                    Repoint(c, map);
                }
            }
            copy.transform.parentField = null;
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            copy.name = source.name + "(Clone)";
            if (copy.activeSelf && !building)
            {
                Activate(copy);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = (GameObject)source.ShallowCopy();
            go.components = new List<Component>();
            go.keepOnLoad = false;
            objects.Add(go);
            if (building)
            {
                built.Add(go);
            }
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = (Component)c.ShallowCopy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                if (copy is Transform t)
                {
                    go.SetTransform(t);
                }
                if (copy is MonoBehaviour mb)
                {
                    mb.awoken = mb.live = mb.started = false;
                    mb.coroutines = new List<Coroutine>();
                }
                Register(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map);
            }
            return go;
        }

        static void Repoint(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o)
                    {
                        if (map.TryGetValue(o, out Object copy))
                        {
                            f.SetValue(c, copy);
                        }
                    }
                    else if (value is UnityEventBase e)
                    {
                        f.SetValue(c, e.Copy(map));
                    }
                    else if (value is IList list && !(value is Array))
                    {
                        IList fresh = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            fresh.Add(item is Object io && map.TryGetValue(io, out Object ic) ? ic : item);
                        }
                        f.SetValue(c, fresh);
                    }
                }
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
