// The pause menu's part of the "Game" scene: PauseMenu and what it is wired to, its key icons, and the versus pause objects.
using System;
using UnityEngine;
using static Scenes;
using UnityEngine.UI;
using KeyMap = MyGame.InputStatus.KeyMap;

public static class GamePauseParts
{
    /// <summary>
    /// The Canvas goes on the object of the canvas field. Under then reparents the objects of the
    /// named fields to build the menu's hierarchy.
    /// </summary>
    public static void Build()
    {
        PauseMenu pm = Host.AddFilled<PauseMenu>(new GameObject("PauseMenu"), 3);
        pm.canvas.gameObject.AddComponent<Canvas>();
        pm.canvas = pm.canvas.gameObject.transform;
        Under(pm, "canvas", "objUIMask objUIPause objGuidePause objGuideLookUp objGuideLookDown _go_guidePrinceLookCamera "
            + "_go_guidePrinceLook _go_guidePrinceJump _image_dialogBack _go_dialogReturn");
        Under(pm, "objUIPause", "_go_windowNormal _go_windowConstellation _go_windowKumaUsi tutorialDisable");
        Under(pm, "_go_windowNormal", "objTextMonoNum objMonoName objMonoRank _text_monoRankNumber objLineDot");
        Under(pm, "_go_windowConstellation", "_text_constellationMakikomi _text_constellationTargetCount");
        Under(pm, "_go_windowKumaUsi", "_text_kumaUsiMakikomi _image_kumaFrame _image_usiFrame");
        Under(pm, "_go_dialogReturn", "_text_question _text_question2 _text_dialogYes _text_dialogNo");
        // Each camera field contributes its first object.
        foreach (string f in "objGameCamera objKatamariCamera objMaskCamera".Split(' '))
            Objects(pm, f)[0].AddComponent<Camera>();
        foreach (GameObject go in Objects(pm, "objTextMonoNum objMonoName"))
            go.AddComponent<Text>();
        Objects(pm, "objLineDot")[0].AddComponent<Image>();
        // There are seven line-dot widths in this order.
        Set(pm, "lineDotWidth", new[] { 220, 200, 240, 240, 220, 220, 200 });
        SetText(pm, "_text_question", "Go back to the Prince's star?");
        SetText(pm, "_text_question2", "Go to the next area?");
        // SetText returns the Text, so the colour can be set on it. Yes shows white and No shows
        // gray.
        SetText(pm, "_text_dialogYes", "Yes").color = Color.white;
        SetText(pm, "_text_dialogNo", "No").color = Color.gray;
        Transform guide = Objects(pm, "objGuidePause")[0].transform;
        KeyIcon(guide, KeyMap.Start, "Resume");
        KeyIcon(guide, KeyMap.Y, "Go back");
        KeyIcon(Objects(pm, "_go_guidePrinceLookCamera")[0].transform, KeyMap.A, "Camera");
        AddText(Objects(pm, "objGuideLookUp")[0].transform, "Text", "Look up at the Prince");
        AddText(Objects(pm, "objGuideLookDown")[0].transform, "Text", "Look down at the Prince");
        // The versus objects are built only when GlobalWork's game info mode is VS. That mode can
        // be given by a set line before the scene loads.
        if (SingletonMonoBehaviour<GlobalWork>.Instance.u8GameInfoMode == DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS)
            Versus();
    }

    /// <summary>A key icon as the guides show it: a RawImage whose UIRimgKeyboard picks the key's texture, and its label.</summary>
    public static GameObject KeyIcon(Transform parent, KeyMap key, string label)
    {
        // The icon is named after the enum member, for example Key_Start.
        GameObject icon = Child(parent, "Key_" + key);
        icon.AddComponent<RawImage>();
        UIRimgKeyboard rimg = icon.AddComponent<UIRimgKeyboard>();
        // keyMap is written by reflection, and UIRimgKeyboard picks its texture from that key.
        Set(rimg, "keyMap", key);
        AddText(icon.transform, "Label", label);
        return icon;
    }

    // Versus: player 2, the prince canvases, and the HUD's versus objects (continue/quit window, PlayerOnOff, mask, scales).
    static void Versus()
    {
        GameObject p2 = new GameObject("Player2");
        Player player = p2.AddComponent<Player>();
        // Player 2 gets 1 as both its player and controller number.
        player.playerNo = player.controllerNo = 1;
        p2.AddComponent<CharacterAnimationController>();
        Child(p2.transform, "PrinceModel").AddComponent<Animator>();
        Child(Canvas("PrinceCanvas3D_2P").transform, "Prince");
        Transform cursor = Canvas("PauseCursorCanvas3D").transform;
        foreach (string n in new[] { "PrinceOn1P", "PrinceOn2P", "PrinceOff1P", "PrinceOff2P" })
            Child(cursor, n);
        // This relies on the HUD that GameScene built before it calls Build here.
        HUDController hc = UnityEngine.Object.FindObjectOfType<HUDController>();
        Transform ui = hc.objUICanvas.transform;
        // Replace swaps the filler-made object for a fresh empty child of the UI canvas.
        hc.objContinue = Replace(hc.objContinue, ui, "objContinue");
        VSButtonClick click = hc.objContinue.AddComponent<VSButtonClick>();
        click.Buttons = new Button[2];
        // Entry 0 is continue and entry 1 is quit. Each has window_on, window_no and a Text, and
        // click.Buttons takes them in that order.
        for (int i = 0; i < 2; i++)
        {
            Transform entry = Child(hc.objContinue.transform, i == 0 ? "continue" : "quit").transform;
            click.Buttons[i] = entry.gameObject.AddComponent<Button>();
            Child(entry, "window_on");
            Child(entry, "window_no");
            AddText(entry, "Text", i == 0 ? "Continue" : "Quit");
        }
        // Only the continue entry gets a second label, Text2.
        AddText(hc.objContinue.transform.Find("continue"), "Text2", "Continue");
        hc.objVSPause = Replace(hc.objVSPause, ui, "objVSPause");
        PlayerOnOff onOff = hc.objVSPause.AddComponent<PlayerOnOff>();
        for (int p = 1; p <= 2; p++)
        {
            GameObject model = AddText(hc.objVSPause.transform, "Pause" + p + "P", p + "P PAUSE").gameObject;
            model.SetActive(false);
            // PlayerOnOff's obj1P and obj2P fields each get a one-element array holding an
            // inactive "1P PAUSE" or "2P PAUSE" label.
            Set(onOff, "obj" + p + "P", new[] { model });
        }
        hc.objVSPause.SetActive(false);
        hc.objVSMask = Replace(hc.objVSMask, ui, "objVSMask");
        hc.objVSResult = Replace(hc.objVSResult, ui, "objVSResult");
        hc.objMsgArrowResult = Replace(hc.objMsgArrowResult, ui, "objMsgArrowResult");
        // Array fields become numbered children, such as objMsgArrow0 to objMsgArrow2.
        hc.objMsgArrow = Replace(hc.objMsgArrow, ui, "objMsgArrow", 3);
        hc.objVSEscape = Replace(hc.objVSEscape, ui, "objVSEscape", 2);
        hc.objVSEscapeOn = Replace(hc.objVSEscapeOn, ui, "objVSEscapeOn", 2);
        hc.objVSEscapeOff = Replace(hc.objVSEscapeOff, ui, "objVSEscapeOff", 2);
        foreach (GameObject arrow in hc.objMsgArrow)
            arrow.AddComponent<Animator>();
        hc.animVSScale = new Animator[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject scale = Child(ui, "animVSScale" + i);
            scale.AddComponent<Image>();
            hc.animVSScale[i] = scale.AddComponent<Animator>();
        }
    }

    static GameObject Canvas(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Canvas>();
        return go;
    }

    // A fresh object in place of one the HUD's filler made (or none), under parent.
    static GameObject Replace(GameObject old, Transform parent, string name)
    {
        if (old != null)
            UnityEngine.Object.DestroyImmediate(old);
        return Child(parent, name);
    }

    static GameObject[] Replace(GameObject[] old, Transform parent, string name, int count)
    {
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++)
            list[i] = Replace(old != null && i < old.Length ? old[i] : null, parent, name + i);
        return list;
    }

    static Text AddText(Transform parent, string name, string text)
    {
        Text t = Child(parent, name).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Text SetText(PauseMenu pm, string field, string text)
    {
        // The first object of the field must already carry a Text.
        Text t = Objects(pm, field)[0].GetComponent<Text>();
        t.text = text;
        return t;
    }

    // The objects held by the named serialized fields (array fields give each element).
    static GameObject[] Objects(PauseMenu pm, string fields)
    {
        var list = new System.Collections.Generic.List<GameObject>();
        foreach (string f in fields.Split(' '))
        {
            object v = Get<object>(pm, f);
            // An array field yields every element and any other value is wrapped as one.
            // Components give their GameObject, and anything else is cast to GameObject.
            foreach (object o in v is Array a ? a : new[] { v })
                list.Add(o is Component c ? c.gameObject : (GameObject)o);
        }
        return list.ToArray();
    }

    static void Under(PauseMenu pm, string parent, string children)
    {
        // Only the first object of the parent field becomes the parent.
        Transform p = Objects(pm, parent)[0].transform;
        foreach (GameObject go in Objects(pm, children))
            go.transform.SetParent(p, false);
    }
}
