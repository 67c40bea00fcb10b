// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes are built by host-registered builders).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        static int s_next;
        internal readonly int handle = ++s_next;
        internal readonly string name;
        internal bool loaded = true;
        internal SceneData(string name) { this.name = name; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly SceneData m_data;
        internal Scene(SceneData data) { m_data = data; }
        public int handle { get { return m_data != null ? m_data.handle : 0; } }
        public string name { get { return m_data?.name; } }
        public bool isLoaded { get { return m_data != null && m_data.loaded; } }
        /// <summary>
        /// Here a scene that is invalid or not loaded still returns an array, an empty one when it
        /// is invalid; Unity throws an ArgumentException when the scene is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
                if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_scene == m_data && m_data != null) l.Add(go);
            return l.ToArray();
        }
        internal SceneData Data { get { return m_data; } }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.scenes.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(Engine.scenes[index]); }
        public static Scene GetActiveScene() { return new Scene(Engine.active); }
        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in Engine.scenes) if (s.name == name) return new Scene(s);
            return new Scene();
        }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.Data == Engine.ddol) return false;
            Engine.active = scene.Data;
            return true;
        }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestLoad(sceneName, mode); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.RequestUnload(GetSceneByName(sceneName).Data); }

    }
}
