// The pause menu in the "Game" scene: pause and resume, what was rolled up and its ranking, the return dialog and its
// destinations, the look-at-the-prince camera and the versus pause.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseTests
{
    /// <summary>
    /// Shorthand for the shared game state.
    /// </summary>
    static GlobalWork G { get { return GlobalWork.Instance; } }

    static void StartGame(System.Action setup = null)
    {
        TestHost.Start("Game", setup);
        // Three frames let the stage and its HUD start before keys are pressed.
        Host.Frames(3);
    }

    static void Key(KeyCode key)
    {
        // One frame after the press lets the pause menu handle it.
        Host.Press(key);
        Host.Frame();
    }

    static string Text(string name)
    {
        GameObject go = GameObject.Find(name);
        // A missing or inactive object gives null instead of an exception, so assertions can check
        // that a label is absent.
        return go == null ? null : go.GetComponent<Text>().text;
    }

    static string[] Texts(string name)
    {
        // Reads name0 to name2, the three rows of the pause menu.
        return Enumerable.Range(0, 3).Select(i => Text(name + i)).ToArray();
    }

    [Fact]
    public void StartPausesWithWhatWasRolledUpAndStartResumes()
    {
        StartGame();
        NativeHooks.Command(new[] { "count", "15" });
        foreach (string idx in new[] { "5", "6", "7" })
        {
            // Each collect gets two frames so it is counted before the next one.
            NativeHooks.Command(new[] { "collect", idx });
            Host.Frames(2);
        }
        Host.Log.Clear();
        Key(KeyCode.Space);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("3", Text("objTextMonoNum"));
        // Two of three objects give 66% because the share is truncated; the third row shows "---"
        // while the ranks stay filled.
        Assert.Equal(new[] { "Stationery 66％", "Food 33％", "---" }, Texts("objMonoName"));
        Assert.Equal(new[] { "1st", "2nd", "3rd" }, Texts("_text_monoRankNumber"));
        Assert.Contains("SE GameBank 3", Host.Log);
        Host.Frame();
        // The start key's icon is set one frame after the pause opens.
        Assert.Equal("Space", GameObject.Find("Key_Start").GetComponent<RawImage>().texture.name);
        Key(KeyCode.Space);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu/canvas"));
        Assert.Contains("BGM unpause", Host.Log);
    }

    [Theory]
    [InlineData("tutorial")]
    [InlineData("disabled")]
    public void StartIsIgnoredInATutorialOrWithPauseDisabled(string why)
    {
        StartGame(() =>
        {
            // The tutorial mode and the pause-disable flag each keep Start from pausing.
            if (why == "tutorial") G.u8GameMode = DefineEnum.GI_GMODE.GI_GMODE_TUTORIAL;
            else G.u8SwPauseDisable = 1;
        });
        Key(KeyCode.Space);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, G.u8Pause);
        Assert.Null(GameObject.Find("PauseMenu/canvas"));
    }

    [Fact]
    public void SharesAndRanksComeFromTheCollectedCategoriesWithTiesSharingARank()
    {
        StartGame();
        // The object count sums the entries of player 0's collected props but skips key 0: 4 + 1 =
        // 5, the 7 left out.
        G.dicCollectedProps[0][10] = 4;
        G.dicCollectedProps[0][20] = 1;
        G.dicCollectedProps[0][0] = 7;
        // Categories of 2, 1 and 2 out of 5 give 40%, 20% and 40%.
        foreach (var (cat, n) in new[] { (3, 2), (1, 1), (7, 2) })
            G.dicCollectedCategory[cat] = n;
        Key(KeyCode.Space);
        Assert.Equal("5", Text("objTextMonoNum"));
        string[] names = Texts("objMonoName");
        // Tied rows may come in either order, so their names are sorted before comparing.
        Assert.Equal(new[] { "Food 40％", "Stationery 40％" }, names.Take(2).OrderBy(n => n));
        Assert.Equal("Toys 20％", names[2]);
        // Ties share a rank and the next rank skips past them: 1st, 1st, 3rd.
        Assert.Equal(new[] { "1st", "1st", "3rd" }, Texts("_text_monoRankNumber"));
    }

    [Fact]
    public void NothingRolledUpShowsZeroAndTheEmptyLabel()
    {
        StartGame();
        Key(KeyCode.Space);
        Assert.Equal("0", Text("objTextMonoNum"));
        Assert.Equal(new[] { "---", "---", "---" }, Texts("objMonoName"));
    }

    [Fact]
    public void AConstellationMissionShowsItsCountWindow()
    {
        // A type B constellation mission in Japanese shows the count window instead of the normal
        // one.
        StartGame(() => { G.playMission = DefineEnum.GAMEINFO_MIS.GAMEINFO_MIS_11; G.u8GameType = DefineEnum.GI_GAMETYPE.GI_GAMETYPE_B; G.language = DefineEnum.LANGUAGE.LANGUAGE_JAPANESE; });
        NativeHooks.Command(new[] { "count", "15" });
        NativeHooks.Command(new[] { "collect", "5" });
        Host.Frames(2);
        Key(KeyCode.Space);
        Assert.Null(GameObject.Find("_go_windowNormal"));
        Assert.Equal("1コ", Text("_text_constellationMakikomi"));
        Assert.Equal("1コ", Text("_text_constellationTargetCount"));
    }

    [Theory]
    [InlineData(60f, 600, "UI_MainMenu")]
    [InlineData(80f, 800, "UI_GameBreak")]
    [InlineData(120f, 1200, "UI_GameBreak")]
    public void TheReturnDialogGoesWhereTheSizeSays(float diameter, int diameterInt, string scene)
    {
        // isStarDust is preset to the opposite of the expected result for both game-break cases,
        // so the final check shows the return wrote it.
        StartGame(() => { G.f32StartDiameter = 10f; G.f32ClearDiameter = 100f; GameBreak.isStarDust = diameter > 100f; });
        G.katamariDiameter[0] = diameter;
        G.katamariDiameterInt[0] = diameterInt;
        Key(KeyCode.Space);
        Key(KeyCode.Y);
        // The dialog opens on No, shown white, with Yes grey.
        Assert.Equal(Color.white, GameObject.Find("_text_dialogNo").GetComponent<Text>().color);
        Assert.Equal(Color.gray, GameObject.Find("_text_dialogYes").GetComponent<Text>().color);
        Key(KeyCode.Escape);
        Assert.Null(GameObject.Find("_go_dialogReturn"));
        // Escape closes the dialog but the game stays paused.
        Assert.Equal(0f, Time.timeScale);
        Key(KeyCode.Y);
        Host.Frame();
        Key(KeyCode.RightArrow);
        Host.Log.Clear();
        Key(KeyCode.Return);
        Host.Frames(45);
        Assert.Single(Host.Log, l => l.StartsWith("Scene loaded"));
        Assert.Contains("Scene loaded: " + scene, Host.Log);
        Assert.Equal(diameter == 80f, GameBreak.isStarDust);
        // Only a diameter above the clear diameter of 100 counts the mission as cleared.
        Assert.Equal(diameter > 100f ? 1 : 0, G.siMission[(int)G.playMission].u16ClearCount);
    }

    [Fact]
    public void LookingUpShowsTheGuideAndDecideOpensThePrinceCamera()
    {
        StartGame();
        // View mode 2 shows the look-up guide; without the camera present, decide opens no camera
        // window.
        G.oujiViewMode[0] = 2;
        Host.Frame();
        Assert.NotNull(GameObject.Find("objGuideLookUp"));
        Key(KeyCode.Return);
        Assert.Null(GameObject.Find("CameraWindow"));
        G.oujiViewMode[0] = 0;
        Host.Frame();
        // Wearing item 12 swaps the guide for the prince camera guide, whose decide opens the
        // camera window.
        G.siGame.u8EquipItem = 12;
        G.oujiViewMode[0] = 2;
        Host.Frame();
        Assert.Null(GameObject.Find("objGuideLookUp"));
        Assert.NotNull(GameObject.Find("_go_guidePrinceLookCamera"));
        Key(KeyCode.Return);
        Assert.NotNull(GameObject.Find("CameraWindow"));
        Host.Frame();
        Assert.True(G.isOujiCameraShowing);
        // Escape closes the camera window and the camera guide is shown again.
        Key(KeyCode.Escape);
        Host.Frame();
        Assert.Null(GameObject.Find("CameraWindow"));
        Assert.NotNull(GameObject.Find("_go_guidePrinceLookCamera"));
    }

    [Fact]
    public void TheSecondPlayersStartPausesTheVersusGameWithItsModelsAndContinueResumes()
    {
        StartGame(() => { G.u8GameInfoMode = DefineEnum.GAMEINFO_MODE.GAMEINFO_MODE_VS; G.u8Entry[1] = 1; });
        // The controllers are swapped so the keyboard belongs to the second player, whose Start
        // then pauses with the 2P pause model.
        G.player[0].controllerNo = 1;
        G.player[1].controllerNo = 0;
        Key(KeyCode.Space);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, G.u8PauseEntryPlayer);
        Assert.NotNull(GameObject.Find("objVSPause/Pause2P"));
        Assert.Null(GameObject.Find("objVSPause/Pause1P"));
        Assert.NotNull(GameObject.Find("continue/window_on"));
        Host.Click(GameObject.Find("continue"));
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("objVSPause"));
        Assert.Null(GameObject.Find("objContinue"));
    }
}
