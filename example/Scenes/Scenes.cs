// Every scene the game loads by name, with the builder that makes what the scene would hold.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public static void RegisterAll()
    {
        Host.RegisterScene("Boot", BootScene.Build);
        Host.RegisterScene("Quality", QualityScene.Build);
        Host.RegisterScene("Game", GameScene.Build);
        Host.RegisterScene("UI_Camera", UICameraScene.Build);
        Host.RegisterScene("UI_MainMenu", MainMenuScene.Build);
        Host.RegisterScene("UI_GameBreak", GameBreakScene.Build);
        Host.RegisterScene("Select", SelectScene.Build);
        Host.RegisterScene("Ending", EndingScene.Build);
    }

    const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    // A new object under parent (null: a root), as a scene file holds it.
    public static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        return Child(parent.transform, name);
    }

    // A serialized field of a component, as the scene file sets it.
    public static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, Fields).SetValue(o, value);
    }

    public static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, Fields).GetValue(o);
    }
}
