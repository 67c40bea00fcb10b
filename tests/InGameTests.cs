// The stage: the simulation's tick reaching the score and the HUD, props shown by their status, random placement, the HUD.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InGameTests
{
    static GlobalWork W => GlobalWork.Instance;

    /// <summary>Mission 01 as its start sets it (time 5400 frames, clear 100 cm), then the stage.</summary>
    static void Start(params string[] native)
    {
        TestHost.Start("Game", () =>
        {
            W.playMission = DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_01;
            W.LoadMissionData();
            // The HUD reads this radius as millimetres: 123.4 is shown as "12cm3mm", the fraction
            // dropped.
            W.katamariRadius[0] = 123.4f;
            // The gauge scale is 1 plus this fraction, so 0.25 gives the 1.25 checked in the HUD
            // test.
            W.katamariRadiusTargetPercent[0] = 0.25f;
        });
        // The native side is told of 15 props first, so the prop indices 5 to 14 used by the
        // commands and tests stay inside it.
        Native("count 15");
        foreach (string line in native)
            Native(line);
        // One frame lets the stage pick up the native commands before any assertion.
        Host.Frame();
    }

    /// <summary>
    /// Arguments are split on single spaces, so a prop name given to "name" cannot hold a space.
    /// </summary>
    static void Native(string line) => NativeHooks.Command(line.Split(' '));

    static Transform At(string root, string path) => GameObject.Find(root).transform.Find(path);

    static GameObject Timer(string name) => W.manGame.hudController.transUIGameTimer.Find(name).gameObject;

    static string TimerText(string name) => Timer(name).GetComponent<Text>().text;

    [Fact]
    public void CollectedPropIsCountedAndShownThenHides()
    {
        // One collect of prop 5 adds one to the catch count, to entry 10 of player 0's collected
        // props and to category 3.
        Start("status 5 0x10 0 255");
        Native("collect 5");
        Host.Frame();
        Assert.Equal(1, W.u16CatchCountB);
        Assert.Equal(1, W.dicCollectedProps[0][10]);
        Assert.Equal(1, W.dicCollectedCategory[3]);
        Assert.Equal(" Eraser ", At("PropHUD", "PropCanvas3D/ItemCircleSet/Circle_back0/CollectedPropName").GetComponent<Text>().text);
        Assert.NotNull(At("PropHUD", "PropCanvas3D/Prop5(Clone)"));
        Assert.Same(GameObject.Find("Prop5").GetComponent<AttachableProp>(), W.monoCtrlIndex[5]);
        // After ten frames the collected name window is up and the HUD group is mid-fade, between
        // 0.6 and 0.7 alpha.
        Host.Frames(10);
        Assert.True(At("PropHUD", "PropCanvas3D/ItemCircleSet/Circle_back0").gameObject.activeInHierarchy);
        Assert.True(At("PropHUD", "PropCanvas3D/ItemCircleSet/Circle_back0/window_name").gameObject.activeSelf);
        Assert.InRange(GameObject.Find("PropHUD").GetComponent<CanvasGroup>().alpha, 0.6f, 0.7f);
        // About a hundred frames later the 3D clone is destroyed and the canvas switched off; the
        // count stays 1, so hiding undoes nothing.
        Host.Frames(100);
        Assert.Null(At("PropHUD", "PropCanvas3D/Prop5(Clone)"));
        Assert.False(At("PropHUD", "PropCanvas3D").gameObject.activeSelf);
        Assert.Equal(1, W.u16CatchCountB);
    }

    [Fact]
    public void PropsShowFadeAndHideByTheirStatus()
    {
        // The last field gives the alpha: 255 is 1, 128 is 128/255, and 2 leaves the renderer off
        // and the prop not displayed.
        Start("status 5 0x10 0 255", "status 6 0x10 0 128", "status 7 0x10 0 2");
        Renderer r5 = GameObject.Find("Prop5").GetComponent<Renderer>(), r6 = GameObject.Find("Prop6").GetComponent<Renderer>();
        Renderer r7 = GameObject.Find("Prop7").GetComponent<Renderer>();
        Assert.True(r5.enabled);
        Assert.Equal(1f, r5.material.color.a);
        Assert.True(r6.enabled);
        Assert.Equal(128f / 255f, r6.material.color.a, 3);
        Assert.False(r7.enabled);
        Assert.False(W.listProp[7].isDisp);
        // Attached props keep full alpha; a map change shows every prop not stopped.
        Native("status 6 0x11 0 128");
        Native("status 7 0 0 255");
        Native("status 5 0x08 0 255");
        // The map-change flag makes the next frame re-evaluate every prop, so 7 reappears and 5,
        // given 0x08, is hidden.
        W.u8SwMapChange = 1;
        Host.Frame();
        Assert.Equal(1f, r6.material.color.a);
        Assert.True(W.listProp[6].IsAttachedToKatamari);
        Assert.True(r7.enabled);
        Assert.False(r5.enabled);
    }

    [Fact]
    public void RandomSlotTakesTheNamedCandidateAndStopsTheOthers()
    {
        // Slot 12 takes the candidate named Candy_A and its 0.5 offset, which lands as the y of
        // the local position (3, 0.5, 4).
        Start("name 12 Candy_A", "offset 12 0.5");
        GameObject candy = GameObject.Find("Candy_A");
        Assert.Same(W.objSceneTop[0].transform, candy.transform.parent);
        Assert.Equal(new Vector3(3f, 0.5f, 4f), candy.transform.localPosition);
        // The slot object itself is replaced, and the candidate takes its place in listProp with
        // category 7, whose mono id is 20.
        Assert.Null(GameObject.Find("RandomSlot12"));
        Assert.Same(candy.GetComponent<AttachableProp>(), W.listProp[12]);
        Assert.True(W.activeProp[12]);
        Assert.False(W.activeProp[13] || W.activeProp[14]);
        Assert.Equal(7, W.listProp[12].u8MonoCategory);
        Assert.Equal(20, W.dicCategoryMonoID[7]);
        Host.Frame();
        // The simulation sees the choice only after a frame: 12 runs while the unchosen 13 and 14
        // are stopped.
        PS2KatamariSimulation sim = Object.FindObjectOfType<PS2KatamariSimulation>();
        Assert.False(sim.IsPropStop(12));
        Assert.True(sim.IsPropStop(13) && sim.IsPropStop(14));
    }

    [Theory]
    [InlineData("Ghost", true)]
    [InlineData("DUMMY_1", false)]
    public void RandomSlotWithoutAMatchStopsAllAndWarnsUnlessDummy(string name, bool warns)
    {
        Start("name 12 " + name);
        // A name without a match stops all three candidates; only the DUMMY_ prefix spares the
        // warning.
        Assert.Equal(warns, Host.Log.Contains("Warning: Random Prop Fails to Spwan: " + name));
        Assert.Null(GameObject.Find("RandomSlot12"));
        Assert.False(W.activeProp[12] || W.activeProp[13] || W.activeProp[14]);
        Host.Frame();
        Assert.True(Object.FindObjectOfType<PS2KatamariSimulation>().IsPropStop(12));
    }

    [Fact]
    public void HudShowsTargetSizeAndTimerMinutesThenSeconds()
    {
        Start();
        HUDController hc = W.manGame.hudController;
        // The mission's 100 cm clear size is shown in the largest unit that fits, "1m".
        Assert.Equal("1m", hc.objMaxSizeText.GetComponent<Text>().text);
        Assert.Equal("12cm3mm", hc.objUIKatamari.transform.Find("SizeText").GetComponent<Text>().text);
        Assert.Equal(1.25f, hc.transKatamariScale.Find("KatamariGauge").localScale.x, 3);
        // The time counts in frames at 30 per second: 5400 frames is 180 s, shown as 03 minutes,
        // and 3600 frames is 02.
        Assert.Equal("03", TimerText("CountDown"));
        Assert.False(Timer("CountDown_last").activeSelf);
        W.katamariRadius[0] = 2345.6f;
        W.s32RemainTime = 3600;
        Host.Frame();
        Assert.Equal("2m34cm5mm", hc.objUIKatamari.transform.Find("SizeText").GetComponent<Text>().text);
        Assert.Equal("02", TimerText("CountDown"));
        // 1800 frames is the last minute: the seconds display "60" replaces the minutes, the timer
        // face changes and its animator enters CountDown_end.
        W.s32RemainTime = 1800;
        Host.Frame();
        Assert.Equal("60", TimerText("CountDown_last"));
        Assert.False(Timer("CountDown").activeSelf);
        Assert.True(Timer("I_TimerFace_02").activeSelf);
        Assert.False(Timer("I_TimerFace_01").activeSelf);
        Assert.Equal("CountDown_end", Timer("CountDown_last").GetComponent<Animator>().currentState);
        // 270 frames is 9 s, padded to two digits.
        W.s32RemainTime = 270;
        Host.Frame();
        Assert.Equal("09", TimerText("CountDown_last"));
    }

    [Fact]
    public void TheTimeCountsDownWhileNotPausedAndItsEndGoesToTheResult()
    {
        Start();
        W.s32RemainTime = 40;
        // A diameter of 800 sends the time-up to the game break with star dust set, as the pause
        // return test also shows for 800.
        W.katamariDiameterInt[0] = 800;
        GameBreak.isStarDust = false;
        // Space pauses, so over ten frames the time drops by only one.
        Host.Press(KeyCode.Space);
        Host.Frames(10);
        Assert.Equal(39, W.s32RemainTime);
        Host.Press(KeyCode.Space);
        Host.Log.Clear();
        // After resuming, the remaining 39 frames run out at 1/30 s steps and exactly one scene
        // load follows.
        TestHost.Until(1f / 30, () => Host.Log.Contains("Scene loaded: UI_GameBreak"), 100);
        Host.Frames(5);
        Assert.Single(Host.Log, l => l.StartsWith("Scene loaded"));
        Assert.True(GameBreak.isStarDust);
    }

    [Fact]
    public void GameOverMovesThePrinceCloneToHangAndStopsTheTimer()
    {
        Start();
        Transform clone = At("PrinceCanvas3D", "HUD_CharacterClone");
        // With game over set, the HUD prince clone slides to about (81, -370, 400) and both it and
        // the player's model hang.
        W.manHUD.isGameOver = true;
        W.s32RemainTime = 1000;
        Host.Frames(120);
        Assert.InRange(Vector3.Distance(new Vector3(81f, -370f, 400f), clone.localPosition), 0f, 3f);
        Assert.Equal("OUJI_MOT_HANG", clone.GetComponent<Animator>().currentState);
        Assert.Equal("OUJI_MOT_HANG", GameObject.Find("Player1/PrinceModel").GetComponent<Animator>().currentState);
        // The timer stays at 03 although 1000 frames would be in the last minute, so game over
        // stops its update.
        Assert.Equal("03", TimerText("CountDown"));
    }

    [Fact]
    public void TypeBSparkleShiftsForATensDigitOfOne()
    {
        TestHost.Start("Game", () => { W.playMission = DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_11; W.LoadMissionData(); });
        Native("count 15");
        Host.Frame();
        // 110 collects give a count of 110, whose tens digit 1 moves the sparkle to x 58.
        for (int i = 0; i < 110; i++)
            Native("collect 5");
        Host.Frame();
        Assert.Equal("110", W.manGame.hudController.objKatamariMaxSizeText.GetComponent<Text>().text);
        Assert.Equal(58f, W.manGame.hudController.objKira.transform.localPosition.x);
    }

    [Fact]
    public void PropMaterialsRegisterByCombineNameAndArea()
    {
        Start();
        // Transparent materials take render queue 3000 and opaque ones 2000; keys join the combine
        // prefix with the area's name.
        Assert.Equal(3000, W.dicPropMaterial["GamepropB_Transparent"].renderQueue);
        Assert.Equal(2000, W.dicPropMaterial["GamepropA"].renderQueue);
        // A new stage replaces the dictionary's keys with this mission's, and a further area
        // controller registering the same names leaves the count at 2.
        TestHost.Start("Game", () => { W.playMission = DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_03; W.LoadMissionData(); });
        Assert.Equal(new[] { "propA", "propB_Transparent" }, W.dicPropMaterial.Keys);
        Host.AddFilled<PropMaterialController>(new GameObject("Area"));
        Assert.Equal(2, W.dicPropMaterial.Count);
    }
}
