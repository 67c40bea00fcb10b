using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Mod
{
    static class ModDebug
    {
        /// <summary>
        /// The static constructor runs on first use of ModDebug, so exceptions are only captured
        /// after something in this class has been touched.
        /// </summary>
        static ModDebug()
        {
            Application.logMessageReceived += HandleException;
        }

        /// <summary>
        /// Temporary logging for debugging.
        /// </summary>
        /// <param name="str"></param>
        public static void TempLog(string str)
        {
            Log(str);
        }

        /// <summary>
        /// Logs the string in a log file.
        /// </summary>
        /// <param name="str"></param>
        public static void Log(string str)
        {
            // The file is opened in append mode and closed on every call, so each line reaches
            // disk at once. The path is relative to the working directory.
            StreamWriter writer = new StreamWriter("debug.log", true);
            writer.Write(str + "\n");
            writer.Close();
        }

        /// <summary>
        /// Logs exceptions
        /// </summary>
        /// <param name="logString"></param>
        /// <param name="stackTrace"></param>
        /// <param name="type"></param>
        public static void HandleException(string logString, string stackTrace, LogType type)
        {
            // Only LogType.Exception is recorded; errors, warnings and asserts are ignored.
            if (type == LogType.Exception)
            {
                Log(string.Format("logString: {0}", logString));
                Log(string.Format("stackTrace: \n{0}", stackTrace));
            }
        }

        /// <summary>
        /// Gets the names of all children under a GameObject.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static List<string> ChildObjectNames(GameObject obj)
        {
            List<string> childNames = new List<string>();
            // Depth-first: each child is listed before its descendants, which carry the child's
            // name as a prefix. For A > B > C, ChildObjectNames(A) gives ["B", "B/C"]. The object
            // passed in is not included.
            foreach (Transform child in obj.transform)
            {
                childNames.Add(child.name);
                childNames.AddRange(ChildObjectNames(child.gameObject).Cast<string>().Select(str => child.name + "/" + str));
            }
            return childNames;
        }

        /// <summary>
        /// logs the names of all children in an object
        /// </summary>
        /// <param name="obj"></param>
        public static void LogChildObjectNames(GameObject obj)
        {
            Log("Children of " + obj.name + ":");
            ChildObjectNames(obj).ForEach(str =>
            {
                Log(string.Format("  {0}", str));
            });
        }

        public static void LogAllGameObjectNames()
        {
            int nScenes = SceneManager.sceneCount;
            Log(string.Format("==============\nlogging GameObjects in {0} scenes", nScenes));
            // Only scenes currently counted by SceneManager are covered.
            for (int i = 0; i < SceneManager.sceneCount; i++)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                Log(string.Format("=====logging scene {0}", scene.name));
                foreach (GameObject rootObject in scene.GetRootGameObjects())
                {
                    LogChildObjectNames(rootObject);
                }
            }
            Log("===============");
        }

        /// <summary>
        /// Returns all the child gameobjects recursively
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static List<GameObject> ChildObjects(GameObject obj)
        {
            List<GameObject> children = new List<GameObject>();
            // Recursive and depth-first, in the same order as ChildObjectNames; the starting
            // object itself is excluded.
            foreach (Transform child in obj.transform)
            {
                children.Add(child.gameObject);
                children.AddRange(ChildObjects(child.gameObject));
            }
            return children;
        }

        /// <summary>
        /// Qualifies the name of a game object with each of its parents' names.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string QualifiedObjectName(GameObject obj)
        {
            string qualified = obj.name;
            // Walks up to the root. A "Hand" under "Arm" under "Root" gives "Root/Arm/Hand".
            while (obj.transform.parent != null)
            {
                obj = obj.transform.parent.gameObject;
                qualified = obj.name + "/" + qualified;
            }
            return qualified;
        }

        /// <summary>
        /// Logs the types of the components belonging to an object.
        /// </summary>
        /// <param name="obj"></param>
        public static void LogComponents(GameObject obj)
        {
            Component[] components = obj.GetComponents<Component>();
            Log(string.Format("logging components of object: {0}", QualifiedObjectName(obj)));
            foreach (Component comp in components)
            {
                Log(string.Format("\tcomp type={0}", comp.GetType()));
            }
        }

        /// <summary>
        /// Runs an action, providing each child object under an object as well as
        /// its "qualified name" (that is, including the name of its parents).
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="callback"></param>
        public static void ForEachChildObject(GameObject obj, Action<GameObject, string> callback)
        {
            // The qualified name walks up to the root for every child, so the cost grows with
            // nesting depth.
            ChildObjects(obj).ForEach(child => callback(child, QualifiedObjectName(child)));
        }

        /// <summary>
        /// Logs all types of all components a game object and its children have.
        /// </summary>
        /// <param name="obj"></param>
        public static void LogChildComponents(GameObject obj)
        {
            // The starting object is logged separately because ChildObjects leaves it out.
            LogComponents(obj);
            ForEachChildObject(obj, (child, name) =>
            {
                LogComponents(child);
            });
        }
    }
}
