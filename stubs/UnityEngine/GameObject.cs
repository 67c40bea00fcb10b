// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_comps = new List<Component>();
        [NonSerialized] internal Transform m_transform;
        [NonSerialized] internal bool m_active = true, m_dying;
        [NonSerialized] internal SceneData m_scene;
        public int layer { get; set; }

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            m_scene = Engine.TargetScene();
            Engine.objects.Add(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = (Transform)Engine.CreateComponent(this, rect ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy); } }
        public Scene scene { get { return new Scene(Root().m_scene); } }
        internal GameObject Root() { Transform t = m_transform; while (t.m_parent != null) t = t.m_parent; return t.m_go; }

        public void SetActive(bool value)
        {
            if (m_active == value || m_destroyed) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { foreach (Component c in m_comps) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { List<T> l = new List<T>(); Collect(this, l, false, false); return l.ToArray(); }
        public T GetComponentInChildren<T>() { List<T> l = new List<T>(); Collect(this, l, true, false, true); return l.Count > 0 ? l[0] : default(T); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> l = new List<T>(); Collect(this, l, true, includeInactive); return l.ToArray(); }

        // Searches the object itself always, then its children that are active (all of them with includeInactive).
        static bool Collect<T>(GameObject go, List<T> l, bool children, bool includeInactive, bool firstOnly = false)
        {
            foreach (Component c in go.m_comps)
                if (c is T t) { l.Add(t); if (firstOnly) return true; }
            if (children)
                foreach (Transform ch in go.m_transform.m_children.ToArray())
                    if ((includeInactive || ch.m_go.m_active) && Collect(ch.m_go, l, true, includeInactive, firstOnly)) return true;
            return false;
        }

        // Active object by name; "a/b" is an active b whose parent is a.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // With a leading '/', the first part is empty and no parent name matches it, so
            // "/Root/Child" finds nothing here. Unity reads a leading '/' as starting the path at
            // a root object.
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy || go.m_name != parts[parts.Length - 1]) continue;
                Transform t = go.m_transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_parent;
                    ok = t != null && t.m_go.m_name == parts[i];
                }
                if (ok) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;

        public Component()
        {
            GameObject owner = Engine.owner;
            if (owner != null) { Engine.owner = null; Engine.Attach(this, owner); }
        }

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go?.m_transform; } }
        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_awoken, m_started, m_notified;
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set { if (m_enabled == value) return; m_enabled = value; Engine.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_notified && m_go != null && m_go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_routine == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

        /// <summary>
        /// CallByName also runs a method with one parameter, passing null as its argument. Unity's
        /// Invoke only calls methods without parameters.
        /// </summary>
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.InvokeEntry { owner = this, name = methodName, due = Time.s_time + time }); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done, m_running;
        internal int m_readyFrame;
        internal double m_resumeAt = -1;
        internal object m_waitFor;
        internal Coroutine m_waiter;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// This stub keeps only isDone. Unity's AsyncOperation also has progress, priority,
    /// allowSceneActivation and a completed event, and none of these exist here.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
