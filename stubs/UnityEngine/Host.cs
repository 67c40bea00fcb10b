// Stand-in for the Unity engine: the host API (frames, keys, scene builders) and the engine core behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> Log = new List<string>();
        public static void Print(string line) { Log.Add(line); }
        public static void Reset() { Engine.ResetAll(); Log.Clear(); }
        public static void RegisterScene(string name, Action build) { Engine.builders[name] = build; }
        public static void Frame(float dt = 1f / 30f) { Engine.RunFrame(dt); }
        public static void Frames(int n, float dt = 1f / 30f) { for (int i = 0; i < n; i++) Engine.RunFrame(dt); }
        public static void SetKey(KeyCode key, bool held) { if (held) Input.s_requested.Add(key); else Input.s_requested.Remove(key); }
        public static void Press(KeyCode key) { Input.s_pressed.Add(key); }

        public static void Click(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (UI.Button b in go.GetComponents<UI.Button>())
            {
                // Every active, enabled Button gets onClick, with no interactable check. Unity's
                // Button ignores a click while it is not interactable.
                if (!b.isActiveAndEnabled) continue;
                try { b.onClick.Invoke(); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        public static void Trigger(GameObject go, bool enter)
        {
            // As physics: nothing for an inactive object or one whose colliders are all disabled.
            if (!go || !go.activeInHierarchy || (go.GetComponent<Collider>() != null && !System.Array.Exists(go.GetComponents<Collider>(), c => c.enabled))) return;
            foreach (Component c in go.m_comps.ToArray())
                if (c is MonoBehaviour mb) Engine.CallByName(mb, enter ? "OnTriggerEnter" : "OnTriggerExit");
        }

        public static T AddFilled<T>(GameObject go, int arrayLength = 1) where T : Component
        {
            T comp;
            Engine.defer++;
            try
            {
                comp = (T)go.AddComponent(typeof(T));
                if (comp == null) return null;
                for (Type t = comp.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(comp) != null) continue;
                        Type ft = f.FieldType;
                        if (ft.IsArray && ft.GetArrayRank() == 1 && Fillable(ft.GetElementType()) != null)
                        {
                            Array a = Array.CreateInstance(ft.GetElementType(), arrayLength);
                            for (int i = 0; i < arrayLength; i++) a.SetValue(Make(ft.GetElementType(), f.Name + i, go), i);
                            f.SetValue(comp, a);
                        }
                        else if (Fillable(ft) != null) f.SetValue(comp, Make(ft, f.Name, go));
                    }
            }
            finally { Engine.defer--; }
            Engine.FlushPending();
            return comp;
        }

        static Type Fillable(Type t)
        {
            if (!typeof(Object).IsAssignableFrom(t)) return null;
            return t.IsAbstract || t == typeof(Object) || t == typeof(Component) ? null : t;
        }

        static object Make(Type t, string name, GameObject owner)
        {
            Type c = Fillable(t);
            if (c == typeof(GameObject) || typeof(Component).IsAssignableFrom(c))
            {
                GameObject g = c == typeof(RectTransform) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                g.transform.SetParent(owner.transform, false);
                if (c == typeof(GameObject)) return g;
                return typeof(Transform).IsAssignableFrom(c) ? g.transform : g.AddComponent(c);
            }
            Object o = (Object)Activator.CreateInstance(c, true);
            o.name = name;
            return o;
        }
    }

    internal interface ITicked { void Tick(); }

    internal static class Engine
    {
        internal sealed class InvokeEntry { public MonoBehaviour owner; public string name; public double due; }
        sealed class SceneOp { public string name; public LoadSceneMode mode; public SceneData unload; public AsyncOperation op; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Behaviour> pending = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroys = new List<Object>();
        static readonly List<SceneOp> sceneOps = new List<SceneOp>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static SceneData active, ddol, building;
        internal static GameObject owner;
        internal static int defer;
        internal static bool inFrame, inLogCallback;
        static bool applying;

        // ---------- frame ----------
        internal static void RunFrame(float dt)
        {
            inFrame = true;
            try
            {
                Time.Advance(dt);
                Input.BeginFrame();
                FlushPending();
                foreach (Behaviour b in behaviours.ToArray())
                    if (b is MonoBehaviour && !b.m_started && Object.Alive(b) && b.isActiveAndEnabled) { b.m_started = true; Call(b, "Start"); }
                // FixedUpdate runs exactly once per frame here, whatever dt is. Unity runs it zero
                // or more times per frame to keep a fixed timestep.
                Phase("FixedUpdate");
                Phase("Update");
                RunCoroutines();
                RunInvokes();
                foreach (Behaviour b in behaviours.ToArray())
                    if (b is ITicked t && Object.Alive(b) && b.isActiveAndEnabled) t.Tick();
                Phase("LateUpdate");
                foreach (Object d in destroys.ToArray()) { destroys.Remove(d); DestroyNow(d); }
                // Requests made during the frame are carried out here, so a newly loaded scene's
                // objects are built, awoken and enabled before this frame ends. Unity's LoadScene
                // finishes only in the next frame.
                ApplySceneOps();
            }
            finally
            {
                Input.EndFrame();
                inFrame = false;
            }
        }

        static void Phase(string name)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour && b.m_started && Object.Alive(b) && b.isActiveAndEnabled) Call(b, name);
        }

        // ---------- reflection calls ----------
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + "|" + name + "|" + argc;
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.ContainsGenericParameters) { m = mi; break; }
            methods[key] = m;
            return m;
        }

        internal static void Call(Object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m == null) return;
            object r;
            try { r = m.Invoke(target, null); }
            catch (Exception e) { LogException(e); return; }
            if (r is IEnumerator e2 && target is MonoBehaviour mb) StartCoroutine(mb, e2);
        }

        internal static void CallByName(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            object[] args = new object[1];
            if (m == null) { m = FindMethod(mb.GetType(), name, 0); args = null; }
            if (m == null) return;
            object r;
            try { r = m.Invoke(mb, args); }
            catch (Exception e) { LogException(e); return; }
            if (r is IEnumerator e2) StartCoroutine(mb, e2);
        }

        internal static void CallAsset(Object o) { Call(o, "Awake"); Call(o, "OnEnable"); }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string cond = e.GetType().Name + ": " + e.Message;
            Host.Print("Exception: " + cond);
            Application.Raise(cond, e.StackTrace ?? "", LogType.Exception);
        }

        // ---------- components and lifecycle ----------
        internal static void Attach(Component c, GameObject go)
        {
            c.m_go = go;
            go.m_comps.Add(c);
            if (c is Behaviour b) behaviours.Add(b);
        }

        internal static Component CreateComponent(GameObject go, Type t)
        {
            GameObject prev = owner;
            int n = go.m_comps.Count;
            owner = go;
            try
            {
                Component c = (Component)Activator.CreateInstance(t, true);
                if (c.m_go == null) Attach(c, go);
                return c;
            }
            catch (Exception e)
            {
                LogException(e);
                while (go.m_comps.Count > n) { Component c = go.m_comps[n]; go.m_comps.RemoveAt(n); if (c is Behaviour b) behaviours.Remove(b); c.m_destroyed = true; }
                return null;
            }
            finally { owner = prev; }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!Object.Alive(go)) return null;
            if (type == typeof(Transform)) return go.m_transform;
            if (type == typeof(RectTransform))
            {
                if (go.m_transform is RectTransform rt) return rt;
                Transform old = go.m_transform;
                RectTransform r = (RectTransform)CreateComponent(go, type);
                go.m_comps.Remove(r);
                go.m_comps[0] = r;
                r.TakeOver(old);
                go.m_transform = r;
                old.m_destroyed = true;
                return r;
            }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("Cannot add component of type " + type.Name); return null; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            // There is no DisallowMultipleComponent check, so a second component of such a type is
            // added. Unity refuses it with an error.
            Component c = CreateComponent(go, type);
            if (c is Behaviour b) Wake(b);
            return c;
        }

        static void Wake(Behaviour b)
        {
            if (defer > 0) { if (!pending.Contains(b)) pending.Add(b); }
            else Awaken(b);
        }

        static void Awaken(Behaviour b)
        {
            if (!Object.Alive(b) || !b.m_go.activeInHierarchy) return;
            if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
            if (Object.Alive(b) && b.m_enabled && b.m_go.activeInHierarchy && !b.m_notified) { b.m_notified = true; Call(b, "OnEnable"); }
        }

        internal static void FlushPending()
        {
            if (defer > 0) return;
            while (pending.Count > 0) { Behaviour b = pending[0]; pending.RemoveAt(0); Awaken(b); }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive)
            {
                foreach (Component c in go.m_comps.ToArray()) if (c is Behaviour b) Wake(b);
                foreach (Transform ch in go.m_transform.m_children.ToArray()) if (ch.m_go.m_active && go.activeInHierarchy) ActiveChanged(ch.m_go, true);
                return;
            }
            foreach (Component c in go.m_comps.ToArray())
            {
                if (c is Behaviour b && b.m_notified) { b.m_notified = false; Call(b, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
            foreach (Transform ch in go.m_transform.m_children.ToArray()) if (ch.m_go.m_active) ActiveChanged(ch.m_go, false);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_go == null || !b.m_go.activeInHierarchy) return;
            if (b.m_enabled) Wake(b);
            else if (b.m_notified) { b.m_notified = false; Call(b, "OnDisable"); }
        }

        // ---------- destroy ----------
        internal static void Destroy(Object o)
        {
            // Outside a frame (host code or a scene loaded from outside one), the object goes at
            // once, as with DestroyImmediate. Inside a frame it goes after LateUpdate. Unity's
            // Destroy never takes effect during the call.
            if (!inFrame) DestroyNow(o);
            else if (Object.Alive(o)) destroys.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.m_notified) { b.m_notified = false; Call(b, "OnDisable"); }
                    if (b.m_awoken) Call(b, "OnDestroy");
                }
                Kill(c);
                c.m_go.m_comps.Remove(c);
            }
            else o.m_destroyed = true;
        }

        static void Gather(GameObject go, List<GameObject> all) { all.Add(go); foreach (Transform t in go.m_transform.m_children) Gather(t.m_go, all); }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_dying) return;
            List<GameObject> all = new List<GameObject>();
            Gather(go, all);
            foreach (GameObject g in all) g.m_dying = true;
            foreach (GameObject g in all)
                foreach (Component c in g.m_comps.ToArray())
                    if (c is Behaviour b && b.m_notified) { b.m_notified = false; Call(b, "OnDisable"); }
            foreach (GameObject g in all)
                foreach (Component c in g.m_comps.ToArray())
                    if (c is Behaviour b && b.m_awoken && !b.m_destroyed) Call(b, "OnDestroy");
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_comps) Kill(c);
                g.m_destroyed = true;
                objects.Remove(g);
            }
            Transform p = go.m_transform.m_parent;
            if (p != null) { p.m_children.Remove(go.m_transform); go.m_scene = p.m_go.Root().m_scene; go.m_transform.m_parent = null; }
        }

        static void Kill(Component c)
        {
            c.m_destroyed = true;
            if (c is Behaviour b) { behaviours.Remove(b); pending.Remove(b); }
            if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); invokes.RemoveAll(i => i.owner == (object)mb); }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_go;
            if (!Object.Alive(go)) return;
            if (ddol == null) ddol = new SceneData("DontDestroyOnLoad");
            go.Root().m_scene = ddol;
        }

        internal static List<T> FindAll<T>(Type type) where T : class
        {
            List<T> l = new List<T>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_comps) if (type.IsInstanceOfType(c)) l.Add(c as T);
            }
            return l;
        }

        // ---------- instantiate ----------
        internal static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.m_go;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null or not a game object.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            defer++;
            try
            {
                copy = CloneTree(src, map);
                foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component sc) CopyFields(sc, kv.Value, typeof(Component), map, 0);
                copy.m_name = src.m_name + "(Clone)";
                copy.m_transform.m_pos = src.m_transform.position;
                copy.m_transform.m_rot = src.m_transform.rotation;
            }
            finally { defer--; }
            FlushPending();
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(s.m_name, s.m_transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.m_active = s.m_active; g.layer = s.layer;
            map[s] = g;
            map[s.m_transform] = g.m_transform;
            for (int i = 1; i < s.m_comps.Count; i++)
            {
                Component c = CreateComponent(g, s.m_comps[i].GetType());
                if (c == null) continue;
                map[s.m_comps[i]] = c;
                if (c is Behaviour b) Wake(b);
            }
            foreach (Transform ch in s.m_transform.m_children)
            {
                GameObject cg = CloneTree(ch.m_go, map);
                cg.m_transform.m_parent = g.m_transform;
                g.m_transform.m_children.Add(cg.m_transform);
            }
            return g;
        }

        static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // Unity rule for game types: public or [SerializeField] fields of serializable types; engine types copy their state.
        static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                bool eng = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsLiteral || f.IsInitOnly) continue;
                    if (!eng && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string) || IsEngine(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && !t.GetGenericArguments()[0].IsArray && Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && t != typeof(object) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy. Unity's serializer does not keep null for a
            // custom serializable class, so after Instantiate such a field holds a new default
            // instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) l.Add(CopyValue(x, map, depth));
                return l;
            }
            // Past depth 7, the clone shares the source's object instead of copying it. Unity's
            // serializer nests such classes down to a depth limit of 10 and never shares a plain
            // class instance between an object and its clone.
            if (depth > 7 || !(t.IsDefined(typeof(SerializableAttribute), false) || IsEngine(t))) return v;
            object n;
            try { n = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, n, typeof(object), map, depth + 1);
            return n;
        }

        // ---------- coroutines and invokes ----------
        static int NextFrame() { return Time.frameCount + (inFrame ? 1 : 2); }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine routine is null"); return null; }
            if (!Object.Alive(mb) || !mb.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = mb, m_routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_running = true;
            try { StepLoop(co); }
            finally { co.m_running = false; }
        }

        static void StepLoop(Coroutine co)
        {
            while (!co.m_done)
            {
                bool more;
                try { more = co.m_routine.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; }
                if (co.m_done) return;
                if (!more) { Finish(co); return; }
                object y = co.m_routine.Current;
                co.m_waitFor = null;
                co.m_resumeAt = -1;
                // Any yielded value not matched below, null included, only waits for the next
                // frame's coroutine pass after Update. A yield that Unity resumes at another point
                // of the frame, such as the end of the frame or a fixed update, gets no special
                // timing here.
                co.m_readyFrame = NextFrame();
                if (y is WaitForSeconds w) co.m_resumeAt = Time.s_time + w.m_Seconds;
                else if (y is AsyncOperation) co.m_waitFor = y;
                else if (y is IEnumerator e)
                {
                    Coroutine child = new Coroutine { m_owner = co.m_owner, m_routine = e };
                    coroutines.Add(child);
                    child.m_waiter = co;
                    co.m_waitFor = child;
                    Step(child);
                    if (child.m_done) continue;
                }
                else if (y is Coroutine c && !c.m_done) { c.m_waiter = co; co.m_waitFor = c; }
                else if (y is Coroutine) continue;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_done = true;
            coroutines.Remove(co);
            Coroutine w = co.m_waiter;
            co.m_waiter = null;
            if (w != null && !w.m_done && w.m_waitFor == co) { w.m_waitFor = null; if (!w.m_running) Step(w); }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount < co.m_readyFrame || co.m_waitFor is Coroutine) return false;
            if (co.m_resumeAt >= 0 && Time.s_time + 1e-6 < co.m_resumeAt) return false;
            return !(co.m_waitFor is AsyncOperation op) || op.isDone;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.m_done) continue;
                if (!Object.Alive(co.m_owner)) { co.m_done = true; coroutines.Remove(co); continue; }
                if (Ready(co)) Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.m_owner == (object)mb && match(co)) { co.m_done = true; coroutines.Remove(co); }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (!Object.Alive(i.owner)) { invokes.Remove(i); continue; }
                if (Time.s_time + 1e-6 < i.due) continue;
                invokes.Remove(i);
                CallByName(i.owner, i.name);
            }
        }

        // ---------- scenes ----------
        internal static SceneData TargetScene()
        {
            if (building != null) return building;
            if (active == null) { active = new SceneData("Untitled"); scenes.Add(active); }
            return active;
        }

        internal static AsyncOperation RequestLoad(string name, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            sceneOps.Add(new SceneOp { name = name, mode = mode, op = op });
            // A request made outside a frame runs before this returns, and the returned operation
            // is already done. Unity never completes a scene load within the call itself.
            if (!inFrame) ApplySceneOps();
            return op;
        }

        internal static AsyncOperation RequestUnload(SceneData sd)
        {
            if (sd == null || !sd.loaded) return null;
            AsyncOperation op = new AsyncOperation();
            // Nothing stops the last loaded scene from being unloaded, after which active becomes
            // null. Unity refuses to unload the last loaded scene and logs an error.
            sceneOps.Add(new SceneOp { unload = sd, op = op });
            if (!inFrame) ApplySceneOps();
            return op;
        }

        static void ApplySceneOps()
        {
            if (applying) return;
            applying = true;
            try
            {
                while (sceneOps.Count > 0)
                {
                    SceneOp s = sceneOps[0];
                    sceneOps.RemoveAt(0);
                    if (s.unload != null) UnloadNow(s.unload); else LoadNow(s.name, s.mode);
                    s.op.isDone = true;
                }
            }
            finally { applying = false; }
        }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single) foreach (SceneData sd in scenes.ToArray()) UnloadNow(sd);
            SceneData scene = new SceneData(name);
            scenes.Add(scene);
            if (mode == LoadSceneMode.Single || active == null) active = scene;
            SceneData prev = building;
            building = scene;
            defer++;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { building = prev; defer--; }
            FlushPending();
            Host.Print("Scene loaded: " + name);
        }

        static void UnloadNow(SceneData sd)
        {
            if (!sd.loaded) return;
            foreach (GameObject go in objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene == sd) DestroyNow(go);
            sd.loaded = false;
            scenes.Remove(sd);
            if (active == sd) active = scenes.Count > 0 ? scenes[0] : null;
            Host.Print("Scene unloaded: " + sd.name);
        }

        internal static void ResetAll()
        {
            inFrame = applying = false;
            sceneOps.Clear();
            destroys.Clear();
            defer = 0;
            building = null;
            foreach (GameObject go in objects.ToArray()) if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); pending.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear();
            active = ddol = null;
            owner = null;
            Time.ResetState(); Input.ResetState(); Random.InitState(0); Screen.ResetState(); QualitySettings.ResetState();
            Application.ResetState(); Resources.ResetState();
            EventSystem.current = null;
        }
    }
}
