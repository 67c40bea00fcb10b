// The host: builds the boot scene, loads the scene named on the command line, then runs a script read from
// standard input, one command a line (see README.md).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Set uses these flags so that a script can reach private and static fields as well as public
    /// instance ones.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static int Main(string[] args)
    {
        // With no argument, the script runs against the Boot scene alone.
        string scene = args.Length > 0 ? args[0] : "Boot";
        // Save data is kept in a savedata folder under the working directory, so each run reads
        // and writes next to where it was started.
        Application.persistentDataPath = Path.Combine(Environment.CurrentDirectory, "savedata");
        Boot();
        // Boot() has already loaded Boot, so that case counts as loaded. Any other scene waits
        // until the first line that is not a set.
        bool loaded = scene == "Boot";
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "press   Space" gives two words. Blank lines and lines
            // starting with # are skipped.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#"))
                continue;
            // set lines at the top of the script stand for the save or the mission start: they come before the scene.
            if (!loaded && w[0] != "set")
            {
                SceneManager.LoadScene(scene);
                loaded = true;
            }
            // A failing line prints its error and the script goes on with the next one. A missing
            // argument (IndexOutOfRange) fails this way too.
            try
            {
                Run(w);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + line + ": " + e.Message);
            }
        }
        // A script that is empty or holds only set lines still ends with the named scene loaded.
        if (!loaded)
            SceneManager.LoadScene(scene);
        return 0;
    }

    /// <summary>Registers every scene builder, then builds the boot scene and runs its first frame.</summary>
    public static void Boot()
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene("Boot");
        // One frame runs right after the load, so the persistent objects exist before any script
        // line.
        Host.Frame();
    }

    static void Run(string[] w)
    {
        // Each case reads its arguments by position, and w[0] is the command word.
        switch (w[0])
        {
            case "frames": Host.Frames(int.Parse(w[1])); break;
            case "press": Host.Press(Key(w[1])); break;
            case "hold": Host.SetKey(Key(w[1]), true); break;
            case "release": Host.SetKey(Key(w[1]), false); break;
            case "click": Host.Click(Named(w[1])); break;
            case "touch": Host.Trigger(Named(w[1]), true); break;
            case "leave": Host.Trigger(Named(w[1]), false); break;
            // The value is rebuilt from the remaining words with single spaces, so "set a.b two
            // words" stores "two words".
            case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
            // The word native is dropped, so NativeHooks sees its subcommand at index 0.
            case "native": Console.WriteLine(NativeHooks.Command(w.Skip(1).ToArray())); break;
            case "minimize": NativeHooks.SetMinimized(true); break;
            case "restore": NativeHooks.SetMinimized(false); break;
            case "debuglog": Mod.ModDebug.LogAllGameObjectNames(); break;
            // A name with spaces is rejoined. Without a name, the whole screen is printed.
            case "show": Console.Write(w.Length > 1 ? ShowOne(string.Join(" ", w.Skip(1))) : Show()); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    static KeyCode Key(string name)
    {
        // Parsing ignores case, so "space" and "Space" both give KeyCode.Space. An unknown name
        // throws, and Main reports it.
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    static GameObject Named(string name)
    {
        // GameObject.Find only sees active objects, so inactive ones cannot be clicked or touched.
        GameObject go = GameObject.Find(name);
        if (go == null)
            throw new ArgumentException("no active object named " + name);
        return go;
    }

    /// <summary>The screen: loaded scenes, every active Text with its path, and the log since the last show.</summary>
    public static string Show()
    {
        var s = new System.Text.StringBuilder();
        var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
        s.AppendLine("scenes: " + string.Join(", ", scenes));
        // Texts are listed scene by scene, starting with the persistent objects' scene.
        foreach (Scene sc in Shown())
        {
            foreach (GameObject root in sc.GetRootGameObjects())
            {
                // Inactive roots are skipped whole. Below them, a Text shows only if its component
                // is enabled and its object is active.
                if (!root.activeInHierarchy)
                    continue;
                foreach (Text t in root.GetComponentsInChildren<Text>().Where(t => t.enabled && t.gameObject.activeInHierarchy))
                    s.AppendLine("  " + PathOf(t.transform) + ": " + t.text);
                // TextMeshPro texts, such as the HUD's FPS label, are listed the same way.
                foreach (TMPro.TMP_Text t in root.GetComponentsInChildren<TMPro.TMP_Text>().Where(t => t.enabled && t.gameObject.activeInHierarchy))
                    s.AppendLine("  " + PathOf(t.transform) + ": " + t.text);
            }
        }
        // Language and quality settings are printed only once GlobalWork exists. Each setting name
        // is taken for the indexes 0 to ItemMax-1.
        if (GlobalWork.Instance != null)
        {
            QualitySetting q = QualitySetting.Instance;
            s.AppendLine("language: " + GlobalWork.Instance.language + ", settings: "
                + string.Join(" | ", Enumerable.Range(0, q.ItemMax).Select(q.GetItemName)));
        }
        Mod.ModManager mod = Mod.ModManager.Instance;
        if (mod != null && mod.config != null)
            s.AppendLine("mod: " + mod.config.values + " runInBackground=" + Application.runInBackground);
        // The log is cleared after printing, so each show prints only the lines logged since the
        // previous one.
        foreach (string l in Host.Log)
            s.AppendLine("> " + l);
        Host.Log.Clear();
        return s.ToString();
    }

    /// <summary>The loaded scenes, after the persistent objects' scene.</summary>
    static Scene[] Shown()
    {
        var shown = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt).ToList();
        // GlobalWork's scene holds the DontDestroyOnLoad objects. Distinct drops it if it is
        // already among the loaded scenes.
        if (GlobalWork.Instance != null)
            shown.Insert(0, GlobalWork.Instance.gameObject.scene);
        return shown.Distinct().ToArray();
    }

    /// <summary>One object's state (active or not): position, rotation, alphas, particles, post-processing, active children.</summary>
    static string ShowOne(string name)
    {
        // Inactive objects are searched too (true). The first depth-first match in Shown order
        // wins, so a duplicate name in a later scene is never reached.
        Transform t = Shown().SelectMany(sc => sc.GetRootGameObjects()).SelectMany(r => r.GetComponentsInChildren<Transform>(true)).FirstOrDefault(x => x.name == name);
        if (t == null)
            return "no object named " + name + "\n";
        var s = new System.Text.StringBuilder();
        var f = System.Globalization.CultureInfo.InvariantCulture;
        GameObject go = t.gameObject;
        s.AppendLine(PathOf(t) + ":");
        s.AppendLine("active: " + go.activeInHierarchy);
        s.AppendLine("position: " + t.localPosition);
        s.AppendLine("rotation: " + t.localRotation.eulerAngles);
        if (go.GetComponent<Graphic>() is Graphic g)
            s.AppendLine("graphic alpha: " + g.color.a.ToString("F3", f));
        if (go.GetComponent<CanvasRenderer>() is CanvasRenderer r)
            s.AppendLine("renderer alpha: " + r.GetAlpha().ToString("F3", f));
        if (go.GetComponent<CanvasGroup>() is CanvasGroup cg)
            s.AppendLine("group alpha: " + cg.alpha.ToString("F3", f));
        if (go.GetComponent<ParticleSystem>() is ParticleSystem ps)
        {
            // The buffer is sized to the system's cap, so GetParticles returns every live
            // particle.
            var p = new ParticleSystem.Particle[ps.main.maxParticles];
            int n = ps.GetParticles(p);
            // DefaultIfEmpty makes Min and Max read 0 when there are no particles, giving "alpha
            // 0.000..0.000" instead of throwing.
            var a = p.Take(n).Select(x => x.color.a).DefaultIfEmpty().ToArray();
            s.AppendLine(string.Format(f, "particles: {0}, alpha {1:F3}..{2:F3}", n, a.Min(), a.Max()));
        }
        // Only an object with a camera and a post-processing profile prints the three effect
        // switches.
        if (go.GetComponent<Camera>() != null && go.GetComponent<PostProcessingBehaviour>() is PostProcessingBehaviour pb && pb.profile != null)
        {
            Func<PostProcessingModel, string> on = m => m.enabled ? "on" : "off";
            s.AppendLine("post-processing: ambient occlusion " + on(pb.profile.ambientOcclusion) + ", vignette " + on(pb.profile.vignette)
                + ", depth of field " + on(pb.profile.depthOfField));
        }
        // Enumerating a Transform gives its direct children. activeSelf keeps those switched on,
        // even under an inactive parent.
        s.AppendLine("children: " + string.Join(", ", t.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name)));
        return s.ToString();
    }

    static string PathOf(Transform t)
    {
        // The path is built recursively from the root, for example GlobalWork/Message.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>Sets a field of GlobalWork by path (siMission[2].u16ClearCount), or a static field (GameBreak.isStarDust).</summary>
    public static void Set(string path, string value)
    {
        // For "siMission[2].u16ClearCount", no type is named siMission[2], so the walk starts at
        // GlobalWork. For "GameBreak.isStarDust", GameBreak is a type, so the walk starts at its
        // static field with a null target.
        string[] parts = path.Split('.');
        object target = GlobalWork.Instance;
        int first = 0;
        Type type = typeof(GlobalWork).Assembly.GetType(parts[0]);
        // A lone type name with no field after it is still looked up as a field of GlobalWork.
        if (type != null && parts.Length > 1)
        {
            target = null;
            first = 1;
        }
        else
        {
            type = target.GetType();
        }
        for (int i = first; i < parts.Length; i++)
        {
            string name = parts[i];
            string index = null;
            int b = name.IndexOf('[');
            if (b >= 0)
            {
                // The index is the text between "[" and the last character, taken to be "]". For
                // "siMission[2]", b is 9, the length is 12, and 12-9-2 gives 1, so the index is
                // "2".
                index = name.Substring(b + 1, name.Length - b - 2);
                name = name.Substring(0, b);
            }
            bool last = i == parts.Length - 1;
            FieldInfo f = type.GetField(name, Members);
            if (f == null)
                throw new ArgumentException("no member " + name + " in " + type.Name);
            Type mt = f.FieldType;
            // A plain final field is converted to its declared type and stored, which ends the
            // walk.
            if (index == null && last)
            {
                f.SetValue(target, Convert(value, mt));
                return;
            }
            object member = f.GetValue(target);
            if (index != null)
            {
                if (member is IList list)
                {
                    // An array's element type is its element type. A generic list's is its first
                    // type argument.
                    int k = int.Parse(index);
                    if (last) { list[k] = Convert(value, mt.IsArray ? mt.GetElementType() : mt.GetGenericArguments()[0]); return; }
                    member = list[k];
                }
                else if (member is IDictionary d)
                {
                    // A dictionary key is converted to the key type, and the value to the value
                    // type.
                    Type[] ga = mt.GetGenericArguments();
                    object key = Convert(index, ga[0]);
                    if (last) { d[key] = Convert(value, ga[1]); return; }
                    member = d[key];
                }
            }
            target = member;
            // The walk goes on from the runtime type of the value just read, so fields of a
            // derived type can be reached.
            type = member.GetType();
        }
    }

    static object Convert(string value, Type t)
    {
        // Enums are parsed by member name. Everything else goes through ChangeType with the
        // invariant culture, so "1.5" means one and a half in any locale.
        if (t.IsEnum)
            return Enum.Parse(t, value);
        return System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
    }
}
