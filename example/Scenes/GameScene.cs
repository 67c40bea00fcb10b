// Builder of the "Game" scene: what a stage holds: the game manager and its
// HUD references, player 1, the HUD, the prop canvases, the stage's props (5 Eraser, 6 Pencil, 7 Candy), a random
// placement slot (12, candidates Candy_A 13 and Candy_B 14), the prop materials and the simulation.
using UnityEngine;
using static Scenes;
using UnityEngine.UI;

public static class GameScene
{
    public static void Build()
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // The HUD is built first, so the manager's reference is set before the rest of the stage.
        manager.hudController = BuildHUDController();

        GameObject player = new GameObject("Player1");
        player.AddComponent<Player>();
        player.AddComponent<CharacterAnimationController>();
        Child(player, "PrinceModel").AddComponent<Animator>();
        manager.camGame = new GameObject("GameCamera").AddComponent<Camera>();

        GameObject princeCanvas = new GameObject("PrinceCanvas3D");
        princeCanvas.AddComponent<Canvas>();
        // The prince display sits at (0, -100, 300) in its canvas.
        Child(princeCanvas, "Prince").transform.localPosition = new Vector3(0f, -100f, 300f);
        BuildPropCanvas();
        HUDManager hud = new GameObject("HUDManager").AddComponent<HUDManager>();

        GameObject top = manager.objSceneTop = new GameObject("SceneTop0");
        // The arguments are the simulation slot, the name index and the category. Prop5 takes slot
        // 5, name 10 and category 3.
        Prop(top, "Prop5", 5, 10, 3);
        Prop(top, "Prop6", 6, 11, 3);
        Prop(top, "Prop7", 7, 20, 7);
        // The random slot has no name or category of its own and stands at (3, 0, 4). Its two
        // candy candidates are its children in slots 13 and 14.
        AttachableProp slot = Prop(top, "RandomSlot12", 12, 0, 0);
        slot.transform.localPosition = new Vector3(3f, 0f, 4f);
        slot.gameObject.AddComponent<RandomPlacement>().randomObjects = new[]
        {
            Prop(slot.gameObject, "Candy_A", 13, 20, 0).gameObject, Prop(slot.gameObject, "Candy_B", 14, 20, 0).gameObject,
        };
        // Both candidates start inactive.
        foreach (GameObject candy in slot.GetComponent<RandomPlacement>().randomObjects)
        {
            candy.SetActive(false);
        }

        PropMaterialController materials = new GameObject("PropMaterialController").AddComponent<PropMaterialController>();
        materials.areaNo = 0;
        // The prop materials are the atlas pair, opaque then transparent.
        materials.atlasMaterial = new[] { Material("propA"), Material("propB_Transparent") };

        // The simulation is handed this scene's single HUDManager in an array.
        new GameObject("PS2KatamariSimulation").AddComponent<PS2KatamariSimulation>().HUDManager = new[] { hud };
        // The pause parts come last because Versus looks up the HUDController made above.
        GamePauseParts.Build();
    }

    /// <summary>The HUD's scene references, its UI under objUICanvas.</summary>
    static HUDController BuildHUDController()
    {
        // AddFilled makes the objects that the rest of this method reparents and decorates.
        HUDController c = Host.AddFilled<HUDController>(new GameObject("HUD"));
        // The top camera's feedback effect is present but disabled.
        c.topCamera.gameObject.AddComponent<FeedbackEffect>().enabled = false;
        c.objUICanvas.AddComponent<Canvas>();
        Transform ui = c.objUICanvas.transform;
        // These HUD parts are moved under the UI canvas, keeping their local positions.
        foreach (Component part in new Component[] { c.transUIGameTimer, c.objUIKatamari.transform, c.objMaxSizeText.transform,
            c.objHUDTarget.transform, c.objHUDTarget2.transform, c.objHUDTarget3.transform, c.objSetSize.transform,
            c.objLine.transform, c.objFpsLabel.transform })
        {
            part.transform.SetParent(ui, false);
        }
        Child(c.transUIGameTimer.gameObject, "CountDown").AddComponent<Text>();
        GameObject last = Child(c.transUIGameTimer.gameObject, "CountDown_last");
        last.AddComponent<Text>();
        last.AddComponent<Animator>();
        foreach (string name in new[] { "I_TimerFace_01", "I_TimerFace_02", "I_TimerHand" })
        {
            Child(c.transUIGameTimer.gameObject, name).AddComponent<Image>();
        }
        c.transKatamariScale.SetParent(c.objUIKatamari.transform, false);
        c.transKatamariScale.gameObject.AddComponent<Image>();
        GameObject gauge = Child(c.transKatamariScale.gameObject, "KatamariGauge");
        gauge.AddComponent<Image>();
        gauge.AddComponent<Animator>();
        Child(c.objUIKatamari, "SizeText").AddComponent<Text>();
        c.objMaxSizeText.AddComponent<Text>();
        // The two max-size texts and the kira object go under the second target and start
        // inactive. Only the two texts get a Text component.
        foreach (GameObject go in new[] { c.objKatamariMaxSizeText, c.objKatamariMaxSizeText2, c.objKira })
        {
            go.transform.SetParent(c.objHUDTarget2.transform, false);
            if (go != c.objKira)
            {
                go.AddComponent<Text>();
            }
            go.SetActive(false);
        }
        foreach (string name in new[] { "TargetIcon", "Target17", "Target19" })
        {
            Child(c.objHUDTarget2, name);
        }
        c.objLine.AddComponent<Image>();
        // The FPS label is a TextMeshPro text, which Show lists along with the UI Texts.
        c.objFpsLabel.AddComponent<TMPro.TextMeshProUGUI>();
        c.objEarth.AddComponent<SpriteRenderer>();
        return c;
    }

    /// <summary>The collected thing's window: PropCanvas3D under a CanvasGroup.</summary>
    static void BuildPropCanvas()
    {
        GameObject group = new GameObject("PropHUD");
        group.AddComponent<CanvasGroup>();
        GameObject canvas = Child(group, "PropCanvas3D");
        canvas.AddComponent<Canvas>();
        // The collected prop's display sits 200 units in front of its canvas.
        Child(canvas, "Prop").transform.localPosition = new Vector3(0f, 0f, 200f);
        GameObject circles = Child(canvas, "ItemCircleSet");
        Child(Child(circles, "WarningSet"), "panicSign").AddComponent<Image>();
        GameObject back = Child(circles, "Circle_back0");
        Child(back, "CollectedPropName").AddComponent<Text>();
        Child(back, "CollectedPropSize").AddComponent<Text>();
        Child(back, "window_name").AddComponent<Image>();
        Child(group, "CollectProp_2D").AddComponent<RawImage>();
    }

    /// <summary>A prop in its simulation slot.</summary>
    static AttachableProp Prop(GameObject parent, string name, int index, int nameIdx, short category)
    {
        // Each prop gets a mesh renderer and a mesh collider, and its AttachableProp keeps its
        // slot, name index and category with a radius of 1.
        GameObject go = Child(parent, name);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<MeshCollider>();
        AttachableProp p = go.AddComponent<AttachableProp>();
        p.monoControlIndex = index;
        p.u16MonoNameIdx = nameIdx;
        p.u8MonoCategory = category;
        p.f32Radius = 1f;
        return p;
    }

    static Material Material(string name)
    {
        return new Material { name = name };
    }
}
