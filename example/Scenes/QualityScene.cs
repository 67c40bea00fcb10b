// Builder of the "Quality" scene: what the scene would hold.
using UnityEngine;
using static Scenes;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static class QualityScene
{
    public static void Build()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>();
        // The profile is a new, empty PostProcessingProfile made in memory, not loaded from an
        // asset.
        cam.AddComponent<PostProcessingBehaviour>().profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        cam.AddComponent<PpsChange>();

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        MyGame.UguiUtility menu = canvas.AddComponent<MyGame.UguiUtility>();
        GameObject[] lines = new GameObject[8];
        // Eight rows "Item0" to "Item7" are built, each with a text "TextItemExp" plus its index
        // and two buttons, e.g. row 3 holds "Button3L" and "Button3R".
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = Child(canvas, "Item" + i);
            Child(lines[i], "TextItemExp" + i).AddComponent<Text>();
            foreach (string side in new[] { "L", "R" })
            {
                GameObject b = Child(lines[i], "Button" + i + side);
                b.AddComponent<Image>();
                b.AddComponent<Button>();
            }
        }
        // The rows are handed to the menu in index order.
        Set(menu, "_focusLines", lines);
        GameObject back = Child(canvas, "Image_icon");
        back.AddComponent<Image>();
        back.AddComponent<Button>();

        GameObject black = Child(canvas, "rimgBlack");
        black.AddComponent<RawImage>().color = Color.black;
        black.SetActive(false);
        GameObject loading = Child(canvas, "objLoading");
        GameObject icon = Child(loading, "icon");
        icon.AddComponent<Image>();
        UIRotator rotator = loading.AddComponent<UIRotator>();
        Set(rotator, "_tran_a", icon.transform);
        Set(rotator, "_speed", -6f);

        // The manager is added last so that the menu, the black image and the loading object it is
        // given already exist; GetComponent reads back the RawImage made above.
        QualityManager manager = canvas.AddComponent<QualityManager>();
        Set(manager, "mainUguiUtility", menu);
        Set(manager, "rimgBlack", black.GetComponent<RawImage>());
        Set(manager, "objLoading", loading);
    }
}
