// Builder of the "UI_MainMenu" scene: what the scene would hold (the Earth screen and the places' ring here, the Prince's star in OujiStarParts).
using DefineEnum;
using UnityEngine;
using static Scenes;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu in code, then fills each component's serialized fields by name through
/// Scenes.Set. Every string must match a field of the target type exactly, because a wrong name
/// makes GetField return null and the set throws.
/// </summary>
public static class MainMenuScene
{
    public static void Build()
    {
        // The Earth screen's UI first: EarchRotator.OnEnable calls into it.
        GameObject canvas = new GameObject("EarthCanvas");
        canvas.AddComponent<Canvas>();
        UICommon uc = canvas.AddComponent<UICommon>();
        Set(uc, "_text_title", Child(canvas, "Title").AddComponent<Text>());
        GameObject earthUI = Child(canvas, "EarthUI");
        Set(uc, "_earchUI", earthUI);
        foreach (string f in new[] { "Content", "ContentDetail", "ContentKumaOusi" })
            Set(uc, "_text_" + char.ToLower(f[0]) + f.Substring(1), Child(earthUI, f).AddComponent<Text>());
        GameObject dialog = Child(earthUI, "Dialog");
        Set(uc, "_go_dialog", dialog);
        Set(uc, "_rImage_mono", Child(dialog, "MonoImage").AddComponent<RawImage>());
        Set(uc, "_image_hokkyokusei", Child(dialog, "Hokkyokusei").AddComponent<Image>());
        // These names are used as written, giving "_go_moonMode" through "_go_RButtonGuide"; they
        // are bare objects under EarthUI with no components.
        foreach (string f in new[] { "moonMode", "noMoonMode", "dialogMode", "LButtonGuide", "RButtonGuide" })
            Set(uc, "_go_" + f, Child(earthUI, f));
        Image eternalDialog = Child(canvas, "EternalDialog").AddComponent<Image>();
        Set(uc, "_image_eternalDialog", eternalDialog);
        Text normal = Child(eternalDialog.gameObject, "Normal").AddComponent<Text>();
        Text eternal = Child(eternalDialog.gameObject, "Eternal").AddComponent<Text>();
        normal.text = "Normal";
        eternal.text = "Eternal";
        eternal.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        Set(uc, "_text_normal", normal);
        Set(uc, "_text_eternal", eternal);
        // The button array is ordered Normal, then Eternal; each Button sits on the object of its
        // Text.
        canvas.AddComponent<VSButtonClick>().Buttons = new[] { normal.gameObject.AddComponent<Button>(), eternal.gameObject.AddComponent<Button>() };
        GameObject monoCamera = Child(canvas, "MonoCamera");
        monoCamera.AddComponent<Camera>();
        Set(uc, "_uiMonoCamera", monoCamera.AddComponent<UIMonoCamera>());
        Set(uc, "_cameraMenu", Child(canvas, "MenuCamera").AddComponent<Camera>());
        Set(uc, "_lrEffector", Host.AddFilled<LREffector>(Child(canvas, "LREffector")));
        foreach (string f in new[] { "kani", "hakutyou", "kanmuri", "uo", "otome", "futago", "hokkyoku" })
            Set(uc, "_tex_" + f, Tex("tex_" + f));
        // Numbered sets: ten textures "tex_ooguma0" to "tex_ooguma9" here, eleven "tex_ousi0" to
        // "tex_ousi10" below, with no zero padding.
        Set(uc, "_tex_ooguma", Texes("tex_ooguma", 10));
        Set(uc, "_tex_ousi", Texes("tex_ousi", 11));

        // The globe: per mission a not-clear icon and a clear icon (collider + EarchObject), indexed by GAMEINFO_MIS.
        GameObject earth = new GameObject("Earth");
        GameObject sphere = Child(earth, "Sphere");
        // Sized 22 so mission number n is used directly as an index from 1 to 21; index 0 stays
        // null.
        GameObject[] missions = new GameObject[22], clears = new GameObject[22];
        for (int n = 1; n <= 21; n++)
        {
            // Numbers 13 and 20 get no icon, so those slots in both arrays are still null when the
            // arrays reach EarchRotator.
            if (n == 13 || n == 20)
                continue;
            // Icons 1 to 9 take 0.333141, icon 10 takes 1, and icons 11 to 21 take 0.2844343, on
            // all three axes.
            Vector3 scale = Vector3.one * (n < 10 ? 0.333141f : n == 10 ? 1f : 0.2844343f);
            // D2 pads to two digits: n = 7 gives "Icon07_notClear" here and "Icon07" for the clear
            // icon.
            missions[n] = Child(sphere, "Icon" + n.ToString("D2") + "_notClear");
            missions[n].AddComponent<MeshRenderer>();
            clears[n] = Child(sphere, "Icon" + n.ToString("D2"));
            clears[n].AddComponent<MeshRenderer>();
            missions[n].transform.localScale = clears[n].transform.localScale = scale;
            // Only the clear icon gets the BoxCollider and EarchObject; the not-clear object is
            // reached through its go_notClear.
            Icon(clears[n], (GAMEINFO_MIS)n, missions[n]);
        }
        Child(clears[10], "MoonCrystal");
        GameObject endingModel = Child(sphere, "EndingModel");
        endingModel.AddComponent<MeshRenderer>();
        endingModel.AddComponent<Animator>().Play("earth_icon_ed");
        GameObject endingCollision = Child(sphere, "IconEnding");
        // The pairing is reversed here: the collider and EarchObject go on the separate IconEnding
        // object, and the animated model becomes its go_notClear.
        Icon(endingCollision, GAMEINFO_MIS.GAMEINFO_MIS_ENDING, endingModel);

        GameObject prince = Child(earth, "EarthPrince");
        // This collider is what the icons' BoxColliders meet; EarchObject's trigger callbacks then
        // pass the icon to the EarchRotator found in the scene.
        prince.AddComponent<SphereCollider>();
        Animator ouji = Child(prince, "PrinceModel").AddComponent<Animator>();
        GameObject fade = Child(earth, "Fade");
        fade.AddComponent<Image>();
        Fade2D fade2D = fade.AddComponent<Fade2D>();
        fade.SetActive(false);
        GameObject moon = Child(earth, "MoonSprite");
        moon.AddComponent<SpriteRenderer>();
        GoToMoonAnimator toMoon = Child(earth, "GoToMoon").AddComponent<GoToMoonAnimator>();
        toMoon.gameObject.AddComponent<Animator>();
        toMoon.gameObject.SetActive(false);

        // AddComponent on an active object runs the rotator's Awake and OnEnable at once, so the
        // Set calls below land after those have run.
        EarchRotator rotator = earth.AddComponent<EarchRotator>();
        Set(rotator, "_tranSphere", sphere.transform);
        Set(rotator, "_tran_character", prince.transform);
        Set(rotator, "_uiCommon", uc);
        Set(rotator, "_go_mission", missions);
        Set(rotator, "_go_missionClear", clears);
        Set(rotator, "_go_endingModel", endingModel);
        Set(rotator, "_go_endingCollision", endingCollision);
        Set(rotator, "_go_spriteMoon", moon);
        Set(rotator, "_animator_ouji", ouji);
        Set(rotator, "_fade2D", fade2D);
        // Three billboards, "Eternal4", "Eternal8" and "EternalMoon", each fill the matching
        // "_spriteRenderer_eternal" field with their SpriteRenderer.
        foreach (string f in new[] { "4", "8", "Moon" })
        {
            GameObject b = Child(sphere, "Eternal" + f);
            b.AddComponent<EternalBillboarder>();
            Set(rotator, "_spriteRenderer_eternal" + f, b.AddComponent<SpriteRenderer>());
        }
        Set(rotator, "_goToMoonAnimator", toMoon);
        Set(rotator, "_particleSystem", Child(earth, "Particles").AddComponent<ParticleSystem>());

        // This must run before the lines below, which look up the star's OujiStarCharacter and
        // UIOujiStar with FindObjectOfType and would get null if they were not built yet.
        OujiStarParts.Build();

        // The places moved with L1/R1, the Earth shown first.
        MainMenuManager places = new GameObject("MainMenu").AddComponent<MainMenuManager>();
        Set(places, "_uiCommon", uc);
        Set(places, "_earchRotator", rotator);
        Set(places, "_oujiStarCharacter", Object.FindObjectOfType<OujiStarCharacter>());
        // The LR button guide is read from UIOujiStar's own field, so both components share one
        // object.
        Set(places, "_go_guideLRButton", Get<GameObject>(Object.FindObjectOfType<UIOujiStar>(), "_go_guideLRButton"));
    }

    static void Icon(GameObject go, GAMEINFO_MIS mission, GameObject notClear)
    {
        go.AddComponent<BoxCollider>();
        EarchObject eo = go.AddComponent<EarchObject>();
        eo.missionNo = mission;
        // The ending icon gets "UI_ERT_MIS_ED"; every other icon gets its mission number padded to
        // two digits, e.g. mission 7 gives "UI_ERT_MIS_07".
        eo.textID = mission == GAMEINFO_MIS.GAMEINFO_MIS_ENDING ? "UI_ERT_MIS_ED" : "UI_ERT_MIS_" + ((int)mission).ToString("D2");
        eo.go_notClear = notClear;
    }

    static Texture2D Tex(string name)
    {
        // A blank texture carrying only the name; no image data is loaded.
        return new Texture2D(256, 256) { name = name };
    }

    static Texture2D[] Texes(string name, int n)
    {
        Texture2D[] a = new Texture2D[n];
        for (int i = 0; i < n; i++)
            a[i] = Tex(name + i);
        return a;
    }
}
