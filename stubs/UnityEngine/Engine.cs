// Stand-in for Unity's engine (UnityEngine): the frame loop, Instantiate and Destroy, coroutines and messages.
// Not Unity: the host (the example or a test) builds the scene's objects and calls Frame or Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static bool inFrame;
        internal static int frameCount;
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float until, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // The next scene: the objects of this one are gone; time, PlayerPrefs and the rest go on.
        public static void Clear()
        {
            GameObject.scene.Clear();
            destroys.Clear();
            routines.Clear();
            Physics.touching.Clear();
        }

        // A new run: no objects, time at 0, empty PlayerPrefs and input, nothing asked of the application.
        public static void Reset(int seed = 1)
        {
            Clear();
            PlayerPrefs.values.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Input.Reset();
            Application.Reset();
            AudioListener.volume = 1;
            AudioListener.pause = false;
            EventSystems.EventSystem.current.currentSelectedGameObject = null;
            Random.InitState(seed);
        }

        // Keeps an object outside the scene: no Find sees it and it gets no calls; Instantiate copies it in.
        public static GameObject Prefab(GameObject obj)
        {
            foreach (var g in Tree(obj))
            {
                g.prefab = true;
                GameObject.scene.Remove(g);
            }
            return obj;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            foreach (var g in GameObject.scene.ToList()) Wake(g);
            foreach (var b in Live()) if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run once per frame here. Unity runs them as
                // many times as fixed steps fit into the frame, possibly none.
                Call("FixedUpdate");
                Physics.Step();
            }
            Call("Update");
            foreach (var r in routines.ToList())
            {
                if (!Live(r.owner)) routines.Remove(r);
                else if (r.frame < frameCount && Time.time >= r.until) Step(r);
            }
            foreach (var d in destroys.ToList())
            {
                if (d.at > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            Time.time += Time.deltaTime;
            frameCount++;
            inFrame = false;
        }

        static IEnumerable<MonoBehaviour> Live() => GameObject.scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        static bool Live(MonoBehaviour b) => b != null && b.enabled && b.gameObject.activeInHierarchy;
        static void Call(string message)
        {
            foreach (var b in Live()) if (b.started && Live(b)) Send(b, message);
        }

        internal static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        // Awake for each behaviour of the tree that is active in the hierarchy and has not had it.
        internal static void Wake(GameObject root)
        {
            foreach (var g in Tree(root).Where(g => g.activeInHierarchy))
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
        }

        // A message is found by name on the behaviour, public or private, as Unity finds it.
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
                messages[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static void SendAll(string message, object arg = null)
        {
            foreach (var b in Live()) if (b != null) Send(b, message, arg);
        }

        internal static void Send(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) if (g.activeInHierarchy) Send(b, message, arg);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine) => Step((owner, routine, 0, -1));

        static void Step((MonoBehaviour owner, IEnumerator routine, float until, int frame) r)
        {
            routines.Remove(r);
            if (r.routine.MoveNext())
                routines.Add((r.owner, r.routine, Time.time + (r.routine.Current is WaitForSeconds w ? w.seconds : 0), frameCount));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                foreach (var t in Tree(g).Reverse())
                {
                    foreach (var c in t.components.ToList()) DestroyNow(c);
                    t.destroyed = true;
                    GameObject.scene.Remove(t);
                }
                g.transform.p?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // A copy of the object with its children: a new component per original with its public fields copied,
        // references into the copied hierarchy pointing at the copy's own parts.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component))
                foreach (var f in pair.Key.GetType().GetFields())
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            foreach (var line in map.Keys.OfType<LineRenderer>()) ((LineRenderer)map[line]).positions = new List<Vector3>(line.positions);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.name, o.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = o.tag, layer = o.layer, active = o.active };
            map[o] = c;
            map[o.transform] = c.transform;
            foreach (var oc in o.components.Where(x => !(x is Transform)))
                map[oc] = c.Attach((Component)Activator.CreateInstance(oc.GetType()));
            c.transform.p = parent;
            parent?.children.Add(c.transform);
            foreach (var child in o.transform.children) CloneTree(child.gameObject, c.transform, map);
            return c;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
