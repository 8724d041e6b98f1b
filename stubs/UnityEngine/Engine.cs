// Stand-in for the Unity engine's player loop, scene loading and Instantiate, with the host's few
// calls (Host): register a scene builder or a resource, run the loop, feed input, size the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // A scene builder makes the scene's objects in code and sets their references, as a saved scene would.
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        // A registered GameObject becomes an asset (a prefab): out of the scene, cloned by Instantiate.
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) Engine.MakeAsset(go);
            Engine.resources[path] = asset;
        }

        public static void Run(float seconds, float frame = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame) Engine.Frame(frame);
        }

        public static void Key(string name) => Input.pendingKeys.Add(name.ToLowerInvariant());
        public static void Mouse(float x, float y, bool down) { Input.mousePosition = new Vector3(x, y, 0); Input.mouseDown = down; }
        public static void Touch(params Vector2[] fingers) => Input.target = fingers;
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
    }

    internal static class Engine
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int loading;
        internal static string loadedLevel = "", pendingLevel;
        static bool inFrame;
        static float fixedAccumulator;

        internal class Invocation { internal MonoBehaviour owner; internal string method; internal float at, rate; }

        internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(g => g.activeInHierarchy);
        static bool Running(MonoBehaviour b) => b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            Serialize(b);
            if (!c.gameObject.isAsset)
            {
                behaviours.Add(b);
                if (loading == 0 && b.gameObject.activeInHierarchy) Awaken(b);
            }
        }

        // Unity's serializer leaves no public array, list, string or serializable class null.
        static void Serialize(MonoBehaviour b)
        {
            // Only public fields are filled in here. Unity's serializer also fills private fields
            // marked with its SerializeField attribute, and this loop leaves those as they are.
            foreach (var f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var t = f.FieldType;
                if (f.GetValue(b) != null || f.IsInitOnly) continue;
                if (t.IsArray) f.SetValue(b, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(string)) f.SetValue(b, "");
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (t.IsSerializable && t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)))
                    f.SetValue(b, Activator.CreateInstance(t));
            }
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (var c in go.components.OfType<MonoBehaviour>()) behaviours.Remove(c);
            foreach (var ch in go.transform.children) MakeAsset(ch.gameObject);
        }

        static void Awaken(MonoBehaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "OnEnable");
        }

        static IEnumerable<GameObject> Subtree(GameObject go, bool activeOnly = false) =>
            new[] { go }.Concat(go.transform.children.ToList().Where(c => !activeOnly || c.gameObject.active)
                .SelectMany(c => Subtree(c.gameObject, activeOnly)));

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (loading > 0 || go.isAsset || was == go.activeInHierarchy) return;
            foreach (var g in Subtree(go, true).ToList())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!was) { if (!b.awoken) Awaken(b); else if (b.enabled) Send(b, "OnEnable"); }
                    else if (b.awoken && b.enabled) Send(b, "OnDisable");
                }
            if (was) coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour m && loading == 0 && m.awoken && b.gameObject.activeInHierarchy)
                Send(m, b.enabled ? "OnEnable" : "OnDisable");
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (x.GetParameters().Length == 0 || x.GetParameters().Length == args));
            return methods[(type, name, args)] = m;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = FindMethod(b.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        static void SendAll(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (Running(b) && b.started) Send(b, message);
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
                if (Running(b) && !b.started) { b.started = true; Send(b, "Start"); }
        }

        // ---- the frame ----
        internal static void Frame(float dt)
        {
            inFrame = true;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += dt * Time.timeScale;
            // Fixed steps run until the accumulator is used up, with no cap on how many fall in
            // one frame. Unity bounds the time caught up in one frame by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunStarts();
            }
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            SendAll("Update");
            ResumeCoroutines(false);
            RunInvokes();
            foreach (var a in Object.FindObjectsOfType<NavMeshAgent>()) a.Step(Time.deltaTime);
            SendAll("LateUpdate");
            Render();
            ResumeCoroutines(true);
            ProcessDestroys();
            Input.EndFrame();
            inFrame = false;
            if (pendingLevel != null) LoadLevel(pendingLevel);
        }

        static void Render()
        {
            Gizmos.lines.Clear();
            // OnDrawGizmos is sent every frame to every running script in this stub. Unity sends
            // it only in the editor, when gizmos are drawn.
            foreach (var b in behaviours.ToArray()) if (Running(b)) Send(b, "OnDrawGizmos");
            foreach (var cam in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
                foreach (var b in cam.gameObject.components.OfType<MonoBehaviour>().Where(Running).ToList())
                    Send(b, "OnRenderImage", cam.source, cam.destination);
        }

        // ---- coroutines and Invoke ----
        internal static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception ex) { c.done = true; Debug.LogException(ex); return; }
            c.waitingFor = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.waitingFor is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                bool ready = c.waitingFor is WaitForEndOfFrame ? endOfFrame
                    : c.waitingFor is WaitForSeconds ? !endOfFrame && Time.time >= c.resumeAt
                    : !endOfFrame && c.frame < Time.frameCount;
                if (ready) Advance(c);
            }
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!i.owner) { invokes.Remove(i); continue; }
                if (Time.time < i.at || !i.owner.gameObject.activeInHierarchy) continue;
                i.at += i.rate;
                Send(i.owner, i.method);
            }
        }

        // ---- Destroy ----
        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                bool was = go.activeInHierarchy;
                foreach (var ch in go.transform.children.ToList()) DestroyNow(ch.gameObject);
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Unload(b, was);
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b) Unload(b, c.gameObject.activeInHierarchy);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Unload(MonoBehaviour b, bool active)
        {
            if (b.awoken && b.enabled && active) Send(b, "OnDisable");
            if (b.awoken) Send(b, "OnDestroy");
            behaviours.Remove(b);
        }

        // ---- scenes ----
        internal static void RequestLevel(string name)
        {
            pendingLevel = name;
            // Called outside a frame, the scene is built at once, so code after the call already
            // sees the new scene. Unity always completes the load in a later frame.
            if (!inFrame) LoadLevel(name);
        }

        static void LoadLevel(string name)
        {
            pendingLevel = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            ProcessDestroys();
            foreach (var g in objects.Where(g => g.transform.parentTransform == null && !g.persistent).ToList()) DestroyNow(g);
            Physics.pairs.Clear();
            loadedLevel = name;
            Debug.Log("Loaded level " + name);
            loading++;
            try { build(); }
            finally { loading--; }
            foreach (var b in behaviours.ToArray())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Awaken(b);
        }

        // ---- Instantiate: clones the hierarchy the way Unity does ----
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            var t = root.transform;
            t.localPosition = position ?? srcGo.transform.position;
            t.localRotation = rotation ?? srcGo.transform.rotation;
            t.localScale = srcGo.transform.lossyScale;
            foreach (var g in Subtree(root).ToList())
            {
                objects.Add(g);
                foreach (var b in g.components.OfType<MonoBehaviour>()) behaviours.Add(b);
            }
            if (loading == 0)
                foreach (var g in Subtree(root).ToList())
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                        if (!b.awoken && g.activeInHierarchy) Awaken(b);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer, active = src.active };
            map[src] = dst;
            foreach (var c in src.components.Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(copy);
                map[c] = copy;
            }
            foreach (var ch in src.transform.children)
            {
                var child = CloneTree(ch.gameObject, map).transform;
                child.parentTransform = dst.transform;
                dst.transform.children.Add(child);
            }
            return dst;
        }

        // Public fields of scripts are copied (the engine's own components keep all their state);
        // references into the cloned hierarchy point at the clones; private fields start fresh.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of scripts are skipped. Unity's Instantiate also copies
                    // private fields marked with SerializeField.
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || t.Assembly == typeof(Object).Assembly)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) r.Add(Remap(x, map));
                return r;
            }
            // Any other value, such as an instance of a serializable class, is shared by reference
            // between the original and the clone here. Unity copies such serialized fields by
            // value, so its clone gets its own instance.
            return v;
        }
    }
}
