// Stand-in for the Unity engine: Object, ScriptableObject, attributes, Debug, Application, Time, Random, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal int m_id = ++s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] internal string m_name = "";

        public string name
        {
            get { return this is Component c && c.m_go != null ? c.m_go.m_name : m_name; }
            set { if (this is Component c && c.m_go != null) c.m_go.m_name = value; else m_name = value; }
        }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null), bn = ReferenceEquals(b, null);
            if (an && bn) return true;
            if (bn) return !Alive(a);
            if (an) return !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !Alive(this); }
        public override int GetHashCode() { return m_id; }
        public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

        public static T FindObjectOfType<T>() where T : Object { List<T> l = Engine.FindAll<T>(typeof(T)); return l.Count > 0 ? l[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll<T>(typeof(T)).ToArray(); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallAsset(so);
            return so;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// Header, Tooltip and Range drop their arguments in this stub; Unity's keep them in the public
    /// fields header, tooltip, min and max.
    /// </summary>
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Emit(message, LogType.Log, ""); }
        public static void LogWarning(object message) { Emit(message, LogType.Warning, "Warning: "); }
        public static void LogError(object message) { Emit(message, LogType.Error, "Error: "); }

        static void Emit(object message, LogType type, string prefix)
        {
            string s = message == null ? "Null" : message.ToString();
            Host.Print(prefix + s);
            Application.Raise(s, Environment.StackTrace, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Settable here and defaulting to a PersistentData folder beside the binaries; in Unity
        /// this property is read-only and chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (Engine.inLogCallback) return;
            Engine.inLogCallback = true;
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e) { Host.Print("Exception: " + e.GetType().Name + ": " + e.Message); }
            finally { Engine.inLogCallback = false; }
        }

        internal static void ResetState() { runInBackground = false; targetFrameRate = -1; }
    }

    public static class Time
    {
        internal static double s_time, s_real;
        internal static float s_dt;
        static float s_scale = 1f;
        public static float deltaTime { get { return s_dt; } }
        public static float time { get { return (float)s_time; } }
        public static float realtimeSinceStartup { get { return (float)s_real; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get { return s_scale; } set { s_scale = value < 0f ? 0f : value; } }

        internal static void Advance(float dt)
        {
            s_dt = dt * s_scale;
            s_time += s_dt;
            s_real += dt;
            frameCount++;
        }

        internal static void ResetState() { s_time = s_real = 0; s_dt = 0f; s_scale = 1f; frameCount = 0; }
    }

    public static class Random
    {
        /// <summary>
        /// Starts from the fixed seed 0, so every run draws the same numbers until InitState is
        /// called; Unity seeds its generator at startup, so its draws differ from run to run.
        /// </summary>
        static System.Random s_rng = new System.Random(0);
        public static void InitState(int seed) { s_rng = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : minInclusive + s_rng.Next(maxExclusive - minInclusive); }
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)s_rng.NextDouble() * (maxInclusive - minInclusive); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            string key = type.FullName + ":" + path;
            if (s_cache.TryGetValue(key, out Object hit) && hit) return (T)hit;
            Object o = LoadNew(path, type);
            if (o != null) s_cache[key] = o;
            return (T)o;
        }
        internal static void ResetState() { s_cache.Clear(); }

        static Object LoadNew(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json"), leaf = Path.GetFileName(path);
            // A missing texture or sprite file gives a new object named after the path's last
            // part, where Unity's Resources.Load returns null for any asset it cannot find; other
            // missing files give null, as in Unity.
            if (!File.Exists(file) && (type == typeof(Texture) || type == typeof(Texture2D))) return new Texture2D(2, 2) { name = leaf };
            if (!File.Exists(file) && type == typeof(Sprite)) return new Sprite { name = leaf };
            if (!File.Exists(file) || type.IsAbstract) return null;
            Object o;
            try { o = (Object)JsonMapper.ToObject(File.ReadAllText(file), type); }
            catch (Exception e) { Engine.LogException(e); return null; }
            if (o == null) return null;
            o.name = leaf;
            if (o is ScriptableObject) Engine.CallAsset(o);
            return o;
        }
    }
}
