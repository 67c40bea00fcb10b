// Builder of the "Boot" scene: the persistent objects, each kept across scene loads.
using UnityEngine;
using UnityEngine.UI;

public static class BootScene
{
    /// <summary>
    /// The roots survive scene loads, so later scenes find them through their singletons.
    /// </summary>
    public static void Build()
    {
        GameObject work = Root("GlobalWork");
        GlobalWork gWork = work.AddComponent<GlobalWork>();
        GameObject message = new GameObject("Message");
        message.transform.SetParent(work.transform, false);
        // The message fade image starts fully transparent black. The global cover below starts
        // opaque black but inactive.
        Host.AddFilled<MsgSys>(message).objFade.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        message.AddComponent<King>();
        gWork.objMessage = message;
        GameObject manager = Root("GlobalManager");
        GameObject cover = Host.AddFilled<GlobalManager>(manager).objFade;
        cover.AddComponent<Image>().color = Color.black;
        cover.SetActive(false);
        Root("InputController").AddComponent<MyGame.InputController>();
        GameObject sound = Root("SoundController");
        // Each sound channel name gets a child of its own with an AudioSource. These are made
        // before the SoundController is added and filled.
        foreach (string channel in System.Enum.GetNames(typeof(SoundController.eChannel)))
            Scenes.Child(sound, channel).AddComponent<AudioSource>();
        Host.AddFilled<SoundController>(sound);
        Root("QualityCheck").AddComponent<QualityCheck>();
        GameObject mod = Root("Mod");
        mod.AddComponent<Mod.LauncherSaveManager>();
        mod.AddComponent<Mod.ModManager>();
    }

    static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        // DontDestroyOnLoad keeps each root alive when SceneManager.LoadScene replaces the scene.
        Object.DontDestroyOnLoad(go);
        return go;
    }
}
