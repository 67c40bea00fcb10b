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

        public int GetInstanceID() { return m_id; }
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

        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.m_id = ++s_nextId;
            o.m_name = m_name + "(Clone)";
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Instantiate(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, true, position, rotation); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, null, true, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll<T>(typeof(T)).ToArray(); }
        public static Object FindObjectOfType(Type type) { List<Object> l = Engine.FindAll<Object>(type); return l.Count > 0 ? l[0] : null; }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll<Object>(type).ToArray(); }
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
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
    public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) { Emit(message, LogType.Log, ""); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Emit(message, LogType.Warning, "Warning: "); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Emit(message, LogType.Error, "Error: "); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Engine.LogException(exception); }
        public static void LogException(Exception exception, Object context) { Engine.LogException(exception); }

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
        public static bool isFocused { get; set; } = true;
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static void Quit() { }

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

        internal static void ResetState() { runInBackground = false; targetFrameRate = -1; isFocused = true; }
    }

    public static class Time
    {
        internal static double s_time, s_unscaled, s_real;
        internal static float s_dt, s_udt;
        static float s_scale = 1f;
        public static float deltaTime { get { return s_dt; } }
        public static float unscaledDeltaTime { get { return s_udt; } }
        public static float time { get { return (float)s_time; } }
        public static float unscaledTime { get { return (float)s_unscaled; } }
        public static float realtimeSinceStartup { get { return (float)s_real; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get { return s_scale; } set { s_scale = value < 0f ? 0f : value; } }

        internal static void Advance(float dt)
        {
            s_udt = dt;
            s_dt = dt * s_scale;
            s_time += s_dt;
            s_unscaled += dt;
            s_real += dt;
            frameCount++;
        }

        internal static void ResetState() { s_time = s_unscaled = s_real = 0; s_dt = s_udt = 0f; s_scale = 1f; frameCount = 0; }
    }

    public static class Random
    {
        static System.Random s_rng = new System.Random(0);
        public static void InitState(int seed) { s_rng = new System.Random(seed); }
        public static float value { get { return (float)s_rng.NextDouble(); } }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : minInclusive + s_rng.Next(maxExclusive - minInclusive); }
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)s_rng.NextDouble() * (maxInclusive - minInclusive); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            if (s_cache.TryGetValue(key, out Object hit) && hit) return hit;
            Object o = LoadNew(path, type);
            if (o != null) s_cache[key] = o;
            return o;
        }
        internal static void ResetState() { s_cache.Clear(); }

        static Object LoadNew(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json"), leaf = Path.GetFileName(path);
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
