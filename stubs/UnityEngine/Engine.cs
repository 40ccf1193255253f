// Stand-in for the Unity engine's player loop: scene load, Awake/OnEnable/Start/FixedUpdate/
// Update/coroutines/OnGUI, Destroy at the end of the frame, Instantiate with Unity's remapping of
// references inside the clone, and a fresh play session that puts the assembly's static state
// back. Host is the side that example/ and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class EngineState
    {
        public readonly List<GameObject> objects = new List<GameObject>();
        public readonly List<Coroutine> coroutines = new List<Coroutine>();
        public readonly List<Object> toDestroy = new List<Object>();
        public bool loading;
        public int frame;
        public float time, deltaTime, realtime, timeScale = 1f, fixedTime;
        public System.Random random = new System.Random();
        public int screenWidth = 540, screenHeight = 960;
        public bool isEditor;
        public string dataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-stand-in-data");
        public Application.LogCallback logCallback;
        public bool quitRequested;
        public readonly List<string> openedUrls = new List<string>();
        public readonly List<string> guiDrawn = new List<string>();
        public Vector2? guiClick;
        public bool guiClickArmed;
        public readonly List<Exception> exceptions = new List<Exception>();
    }

    internal static class Engine
    {
        internal static EngineState S = new EngineState();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly List<KeyValuePair<FieldInfo, object>> staticSnapshot = new List<KeyValuePair<FieldInfo, object>>();

        static Engine()
        {
            // The assembly's static fields as they start, put back by each new play session.
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters || t == typeof(Engine) || t == typeof(Host)) continue;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        staticSnapshot.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
            }
        }

        internal static void NewSession()
        {
            S = new EngineState();
            foreach (var kv in staticSnapshot) kv.Key.SetValue(null, kv.Value);
        }

        internal static void Register(GameObject g) { S.objects.Add(g); }

        /// <summary>
        /// Matches the name exactly. Unity's GameObject.Find also takes a path such as
        /// "Parent/Child" and walks the hierarchy, which this stub does not.
        /// </summary>
        internal static GameObject Find(string name)
        {
            foreach (GameObject g in S.objects)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        static MethodInfo Method(Type t, string name, int args)
        {
            string key = t.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            methodCache[key] = m;
            return m;
        }

        /// <summary>Calls a message by name; a method with one parameter gets the value.</summary>
        internal static bool Invoke(Component c, string name, object value)
        {
            if (c.destroyed) return false;
            MethodInfo m = Method(c.GetType(), name, 1);
            object[] args = new object[] { value };
            if (m == null) { m = Method(c.GetType(), name, 0); args = null; }
            if (m == null) return false;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException ex)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                S.exceptions.Add(ex.InnerException);
                Debug.LogError(ex.InnerException.ToString());
            }
            return true;
        }

        static bool Live(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return false;
            Behaviour b = c as Behaviour;
            return b == null || b.enabled;
        }

        /// <summary>Awake, OnEnable and OnDisable as activation and enabling change; held back while a scene loads.</summary>
        internal static void Refresh(GameObject g)
        {
            if (S.loading || g.destroyed) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c.destroyed) continue;
                if (!c.awoken && g.activeInHierarchy)
                {
                    c.awoken = true;
                    Invoke(c, "Awake", null);
                }
                bool live = c.awoken && Live(c);
                if (live && !c.enabledState) { c.enabledState = true; Invoke(c, "OnEnable", null); }
                else if (!live && c.enabledState) { c.enabledState = false; Invoke(c, "OnDisable", null); }
            }
            foreach (Transform t in g.transform.children.ToArray()) Refresh(t.gameObject);
        }

        static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject g in S.objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (Live(c)) yield return c;
        }

        internal static void LoadScene(Action build)
        {
            S.loading = true;
            try { build(); }
            finally { S.loading = false; }
            foreach (GameObject g in S.objects.ToArray())
                if (g.transform.parent == null) Refresh(g);
        }

        internal static void Frame(float dt)
        {
            S.frame++;
            S.realtime += dt;
            // No upper bound is put on the delta here. Unity limits Time.deltaTime to
            // Time.maximumDeltaTime, a third of a second by default, and that also bounds the
            // FixedUpdate steps a long frame runs. Here one long step runs every 0.02-second fixed
            // step it covers.
            S.deltaTime = dt * S.timeScale;
            S.time += S.deltaTime;

            bool any = true;
            while (any)
            {
                any = false;
                foreach (Component c in LiveComponents())
                    if (!c.started && c.awoken)
                    {
                        c.started = true;
                        any = true;
                        Invoke(c, "Start", null);
                    }
            }

            // Inside FixedUpdate, time and deltaTime are the fixed step's, as in Unity.
            float frameDelta = S.deltaTime, frameTime = S.time;
            while (S.fixedTime + Time.fixedDeltaTime <= frameTime)
            {
                S.fixedTime += Time.fixedDeltaTime;
                S.time = S.fixedTime;
                S.deltaTime = Time.fixedDeltaTime;
                foreach (Component c in LiveComponents()) if (c.started) Invoke(c, "FixedUpdate", null);
            }
            S.deltaTime = frameDelta;
            S.time = frameTime;

            foreach (Component c in LiveComponents()) if (c.started) Invoke(c, "Update", null);
            RunCoroutines();

            S.guiDrawn.Clear();
            S.guiClickArmed = S.guiClick.HasValue;
            // OnGUI runs once per frame here. Unity calls it several times a frame, for layout,
            // for repaint and once per input event.
            foreach (Component c in LiveComponents()) if (c.started) Invoke(c, "OnGUI", null);
            if (S.guiClickArmed) S.guiClick = null;
            S.guiClickArmed = false;

            FlushDestroyed();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            S.coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try { co.done = !co.routine.MoveNext(); }
            catch (Exception ex)
            {
                S.exceptions.Add(ex);
                Debug.LogError(ex.ToString());
                co.done = true;
            }
            if (co.done) return;
            co.resumeFrame = S.frame + 1;
            // Only WaitForSeconds holds a coroutine past the next frame. Any other yielded value
            // resumes on the next frame here, including a nested IEnumerator or a Coroutine. Unity
            // instead waits for a yielded coroutine to finish, and resumes after
            // WaitForFixedUpdate or WaitForEndOfFrame at those points in the frame.
            WaitForSeconds w = co.routine.Current as WaitForSeconds;
            co.resumeTime = w != null ? S.time + w.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in S.coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (S.frame < co.resumeFrame || S.time < co.resumeTime) continue;
                Advance(co);
            }
            S.coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !S.toDestroy.Contains(o)) S.toDestroy.Add(o);
        }

        static void FlushDestroyed()
        {
            foreach (Object o in S.toDestroy.ToArray())
            {
                GameObject g = o as GameObject;
                if (g != null) DestroyObject(g);
                Component c = o as Component;
                if (c != null && !c.destroyed)
                {
                    if (c.enabledState) { c.enabledState = false; Invoke(c, "OnDisable", null); }
                    Invoke(c, "OnDestroy", null);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            S.toDestroy.Clear();
        }

        static void DestroyObject(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform t in g.transform.children.ToArray()) DestroyObject(t.gameObject);
            foreach (Component c in g.components)
            {
                if (c.enabledState) { c.enabledState = false; Invoke(c, "OnDisable", null); }
                if (c.awoken) Invoke(c, "OnDestroy", null);
                c.destroyed = true;
            }
            g.destroyed = true;
            if (g.transform.parentValue != null) g.transform.parentValue.children.Remove(g.transform);
            S.objects.Remove(g);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null) source = sourceComponent.gameObject;
            // Unity's Instantiate also clones other objects, such as a ScriptableObject or a
            // material. This stub accepts only a GameObject or a component and throws for anything
            // else.
            if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a component");

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneHierarchy(source, null, map);
            root.name = source.name + "(Clone)";
            root.transform.position = source.transform.position;
            root.transform.rotation = source.transform.rotation;
            foreach (var kv in map)
                if (kv.Key is Component && !(kv.Key is Transform))
                    CopyFields((Component)kv.Key, (Component)kv.Value, map);
            Refresh(root);
            return sourceComponent != null ? (Object)map[sourceComponent] : root;
        }

        static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name);
            g.activeSelfValue = src.activeSelfValue;
            g.tag = src.tag;
            map[src] = g;
            map[src.transform] = g.transform;
            Transform t = g.transform;
            if (parent != null) { t.parentValue = parent; parent.children.Add(t); }
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = g.AddInternal(c.GetType());
            foreach (Transform child in src.transform.children.ToArray())
                if (!child.destroyed) CloneHierarchy(child.gameObject, t, map);
            return g;
        }

        /// <summary>
        /// Copies what Unity serialises: for scripts their public (or [SerializeField]) fields of
        /// serialisable types, for engine components every field not marked [NonSerialized].
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            bool script = src is MonoBehaviour;
            if (src is Behaviour) ((Behaviour)dst).enabledValue = ((Behaviour)src).enabledValue;
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (script && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (script && !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            // Element types recurse with no limit, so a List of Lists or an array of arrays counts
            // as serialisable here. Unity does not serialise nested arrays or lists, so its
            // Instantiate does not copy such fields.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            Array a = v as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in list) copy.Add(Remap(o, map));
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class, is shared by
            // original and clone. Unity's serialisation gives the clone its own copy of such a
            // field, so a change through one is not seen through the other.
            return v;
        }

        internal static IEnumerable<Component> AllComponents()
        {
            foreach (GameObject g in S.objects.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (!c.destroyed) yield return c;
        }
    }

    /// <summary>
    /// The host's side of the engine, for the start in example/ and for tests: load a scene, run
    /// frames, quit, and begin a fresh play session.
    /// </summary>
    public static class Host
    {
        /// <summary>Builds a scene: Awake and OnEnable wait until the build ends, as in a scene load.</summary>
        public static void LoadScene(Action build) { Engine.LoadScene(build); }

        /// <summary>Runs one frame of the given unscaled length.</summary>
        public static void Step(float deltaTime) { Engine.Frame(deltaTime); }

        /// <summary>Runs frames of frameTime for the given number of unscaled seconds.</summary>
        public static void Run(float seconds, float frameTime = 1f / 30f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameTime) Engine.Frame(frameTime);
        }

        /// <summary>OnApplicationQuit on every active script.</summary>
        public static void Quit()
        {
            foreach (GameObject g in Engine.S.objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour) Engine.Invoke(c, "OnApplicationQuit", null);
        }

        /// <summary>Static state back to its start and an empty scene, as entering play mode does.</summary>
        public static void NewSession() { Engine.NewSession(); }

        /// <summary>Where Debug's logs go: standard error unless the host says otherwise.</summary>
        public static System.IO.TextWriter LogWriter = Console.Error;

        public static bool IsEditor { get { return Engine.S.isEditor; } set { Engine.S.isEditor = value; } }
        public static string PersistentDataPath { get { return Engine.S.dataPath; } set { Engine.S.dataPath = value; } }
        public static bool QuitRequested { get { return Engine.S.quitRequested; } }
        public static List<string> OpenedUrls { get { return Engine.S.openedUrls; } }

        /// <summary>The exceptions that scripts threw, which Unity logs and goes on after.</summary>
        public static List<Exception> Exceptions { get { return Engine.S.exceptions; } }

        /// <summary>What the last OnGUI pass drew: "label: text" and "button: text".</summary>
        public static List<string> GuiDrawn { get { return Engine.S.guiDrawn; } }

        /// <summary>A click at a GUI point (origin top left): the button under it fires in the next OnGUI pass.</summary>
        public static void GuiClick(Vector2 point) { Engine.S.guiClick = point; }

        public static void SetScreen(int width, int height) { Engine.S.screenWidth = width; Engine.S.screenHeight = height; }
        public static void Seed(int seed) { Random.seed = seed; }
    }
}
