// The Prince's star part of the "UI_MainMenu" scene: what the scene would hold for it.
using TMPro;
using UnityEngine;
using static Scenes;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the prince's star by creating its components, reading their child objects back by field
/// name with Scenes.Get, and re-parenting those children. Cross-references between the panels are
/// then swapped in with Wire.
/// </summary>
public static class OujiStarParts
{
    public static void Build()
    {
        // The Buttons and Sliders made below receive uGUI input only through an EventSystem in the
        // scene.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject ui = new GameObject("OujiStarUI");

        // The guide bar: every guide under its root.
        UIOujiStar guide = Host.AddFilled<UIOujiStar>(Child(ui, "UIOujiStar"), 2);
        // Every guide, and later the sound panel's select guide, is re-parented under this root,
        // which is read back from the component.
        GameObject guideRoot = Get<GameObject>(guide, "_go_guide");
        foreach (string f in new[] { "_go_guideLRButton", "_go_guideMenu", "_go_guideYesNoCancel" })
            foreach (GameObject g in Get<object>(guide, f) is GameObject[] a ? a : new[] { Get<GameObject>(guide, f) })
                Label(Under(g, guideRoot), g.name.Substring(4));
        // The YesNoCancel field must hold at least two entries, and its first two start hidden.
        Get<GameObject[]>(guide, "_go_guideYesNoCancel")[0].SetActive(false);
        Get<GameObject[]>(guide, "_go_guideYesNoCancel")[1].SetActive(false);

        // The star with its menu (on while the star is the place shown), the prince's camera and the prince wearing his presents.
        GameObject star = new GameObject("OujiStar");
        OujiStarCharacter character = Host.AddFilled<OujiStarCharacter>(star, 3);
        character.enabled = false;
        string[] entries = { "Presents", "Save", "Sound" };
        for (int i = 0; i < 3; i++)
            Label(Get<GameObject[]>(character, "_go_menuCursor")[i], "> " + entries[i]).SetActive(i == 0);
        Label(Get<GameObject>(character, "_go_newPresent"), "NEW").SetActive(false);
        GameObject prince = Child(star, "Ouji");
        GameObject presents = Child(prince, "pre_root");
        // Fifteen objects "pre_01" to "pre_15" are created under pre_root, each labelled with its
        // own name and hidden; UIOujiWear then gets pre_root as their parent.
        for (int i = 1; i <= 15; i++)
            Label(Child(presents, "pre_" + i.ToString("D2")), "pre_" + i.ToString("D2")).SetActive(false);
        UIOujiWear wear = prince.AddComponent<UIOujiWear>();
        Set(wear, "_go_oujiPresentParent", presents);

        // Presents: the ring menu of nine images over fifteen present sprites.
        UIOujiStarPresent present = Host.AddFilled<UIOujiStarPresent>(Child(ui, "Present"), 9);
        GameObject panel = Get<GameObject>(present, "_go_present");
        Animator ring = Get<Animator>(present, "_animator_ringMenu");
        ring.clipLength = 0.25f;
        Under(ring.gameObject, panel);
        foreach (Image image in Get<Image[]>(present, "_image_ringMenu"))
            Under(image.gameObject, ring.gameObject);
        foreach (string f in new[] { "_text_presentName", "_rImage_ouji", "_image_back" })
            Under(Get<Component>(present, f).gameObject, panel);
        Sprite[] sprites = new Sprite[15];
        for (int i = 0; i < sprites.Length; i++)
            sprites[i] = Resources.Load<Sprite>("Present/present_" + (i + 1).ToString("D2"));
        Set(present, "_sprite_present", sprites);
        // Wire destroys the GameObject of whatever the field held before, then sets the real
        // component.
        Wire(present, "_uiOujiWear", wear);
        Wire(present, "_uiOujiStar", guide);
        panel.SetActive(false);

        // Save: the save/load choice, the slot list and the dialogs.
        GameObject saveGo = Child(ui, "Save");
        UIOujiStarSave save = Host.AddFilled<UIOujiStarSave>(saveGo);
        GameObject parent = Get<GameObject>(save, "_go_parent");
        GameObject[] reliefs = { Get<GameObject>(save, "_go_saveRelief"), Get<GameObject>(save, "_go_loadRelief") };
        string[] sides = { "save", "load" };
        for (int i = 0; i < 2; i++)
        {
            Under(reliefs[i], parent);
            string name = char.ToUpper(sides[i][0]) + sides[i].Substring(1);
            // Under returns the image's object after re-parenting, so the "label" child lands
            // beneath the image: "[Save]" on the selected image and plain "Save" on the other.
            Label(Child(Under(Get<Image>(save, "_image_" + sides[i] + "Selected").gameObject, reliefs[i]), "label"), "[" + name + "]");
            Label(Child(Under(Get<Image>(save, "_image_" + sides[i] + "UnSelected").gameObject, reliefs[i]), "label"), name);
        }
        Under(Get<Image>(save, "_image_back").gameObject, parent);
        saveGo.AddComponent<VSButtonClick>().Buttons = new[] { reliefs[0].AddComponent<Button>(), reliefs[1].AddComponent<Button>() };
        SaveSlotSelector slots = Host.AddFilled<SaveSlotSelector>(Child(parent, "SaveSlotSelector"), 3);
        GameObject slotRoot = Get<GameObject>(slots, "_go_root");
        Under(Get<Text>(slots, "_text_mode").gameObject, slotRoot);
        foreach (Text t in Get<Text[]>(slots, "_text_slot"))
            Under(t.gameObject, slotRoot);
        slotRoot.SetActive(false);
        // The two are linked both ways, and each Wire replaces what that side held before.
        Wire(slots, "_uiOujiStarSave", save);
        Wire(save, "_saveSlotSelector", slots);
        UIDialogYesNo yesNo = Host.AddFilled<UIDialogYesNo>(Child(parent, "DialogYesNo"));
        yesNo.gameObject.SetActive(false);
        Wire(save, "_uiDialogYesNo", yesNo);
        UIDialogOne one = Host.AddFilled<UIDialogOne>(Child(parent, "DialogOne"));
        one.gameObject.SetActive(false);
        Wire(save, "_uiDialogOne", one);
        Wire(save, "_uiOujiStar", guide);

        // Sound: two sliders wired to OnVolumeChange, and the prince cursor's three positions.
        UIOujiStarSound sound = Host.AddFilled<UIOujiStarSound>(Child(ui, "Sound"), 3);
        GameObject music = Get<GameObject>(sound, "_go_music");
        foreach (string f in new[] { "_text_bgm", "_text_se", "_slider_bgm", "_slider_se", "_rImage_oujiCursor", "_image_back" })
            Under(Get<Component>(sound, f).gameObject, music);
        Get<Text>(sound, "_text_bgm").text = "BGM";
        Get<Text>(sound, "_text_se").text = "SE";
        GameObject[] rows = Get<GameObject[]>(sound, "_go_rawImagePosition");
        for (int i = 0; i < rows.Length; i++)
            Under(rows[i], music).transform.localPosition = new Vector3(-300f, 100f - 100f * i, 0f);
        for (int i = 0; i < 2; i++)
        {
            // A for loop shares one i across iterations, so without this copy both listeners would
            // see i = 2; type keeps 0 for BGM and 1 for SE.
            int type = i;
            Slider slider = Get<Slider>(sound, i == 0 ? "_slider_bgm" : "_slider_se");
            // The value is set before the listener is added, so this first set does not call
            // OnVolumeChange.
            slider.value = 1f;
            slider.onValueChanged.AddListener(v => sound.OnVolumeChange(type));
        }
        Set(sound, "_color_enable", Color.white);
        Set(sound, "_color_disable", new Color(0.5f, 0.5f, 0.5f, 1f));
        Label(Under(Get<GameObject>(sound, "_go_select_guaid"), guideRoot), "select");
        Wire(sound, "_uiOujiStar", guide);

        // The character is wired last, after each panel has its own references in place.
        Wire(character, "_uiOujiStarPresent", present);
        Wire(character, "_uiOujiStarSave", save);
        Wire(character, "_uiOujiStarSound", sound);
    }

    static GameObject Under(GameObject go, GameObject parent)
    {
        // worldPositionStays false keeps the local position, rotation and scale values unchanged;
        // returning go lets calls chain.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Label(GameObject go, string text)
    {
        go.AddComponent<Text>().text = text;
        return go;
    }

    /// <summary>Replaces a game component AddFilled made (a bare stand-in) with the real one.</summary>
    static void Wire(Component c, string field, Component real)
    {
        // The filled != null test uses Unity's null check, so a component that was already
        // destroyed is skipped; a field holding no Component is simply overwritten.
        if (Get<object>(c, field) is Component filled && filled != null)
            Object.DestroyImmediate(filled.gameObject);
        Set(c, field, real);
    }
}
