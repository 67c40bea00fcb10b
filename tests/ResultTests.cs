// The result screen after a broken-off mission (GameBreak, scene "UI_GameBreak") and its stardust sky (TwinkleStar).
using System;
using System.Linq;
using DefineEnum;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tests share the static GameBreak.isStarDust and GlobalWork.Instance; each one sets both
/// again through Start before the scene loads.
/// </summary>
public class ResultTests
{
    /// <summary>
    /// Each frame advances 0.1 s, so a count of frames is tenths of a second; for example 10 frames
    /// is 1 s.
    /// </summary>
    const float Dt = 0.1f;

    // Loads the scene and runs its first frame (GameBreak.Start).
    static GameBreak Start(bool stardust, GAMEINFO_MIS mission, int clearCount, Action<GlobalWork> setup = null)
    {
        // This is set before TestHost.Start, because GameBreak reads it on its first frame.
        GameBreak.isStarDust = stardust;
        // The setup runs after boot and before the scene loads, so GameBreak.Start finds these
        // values in place.
        TestHost.Start("UI_GameBreak", () =>
        {
            GlobalWork w = GlobalWork.Instance;
            w.playMission = mission;
            w.siMission[(int)mission].u16ClearCount = clearCount;
            // Category 3 has the larger count (9 against 5). That makes it the top category and
            // gives the name "Pencil", and this radius gives the size "1cm2mm".
            w.katamariRadius[0] = 12.34f;
            w.dicCollectedCategory[3] = 9;
            w.dicCollectedCategory[7] = 5;
            setup?.Invoke(w);
        });
        Host.Frame(Dt);
        return UnityEngine.Object.FindObjectOfType<GameBreak>();
    }

    static GameObject Part(GameBreak gb, string path)
    {
        // Transform.Find also reaches inactive children, which the activeSelf checks need.
        return gb.transform.Find(path).gameObject;
    }

    static string Name(GameBreak gb) => Part(gb, "objDataWindow3/_text_starName").GetComponent<Text>().text;
    static string Size(GameBreak gb) => Part(gb, "objDataWindow3/_text_starSize").GetComponent<Text>().text;
    static float WindowAlpha(GameBreak gb) => Part(gb, "objDataWindow3").GetComponent<CanvasGroup>().alpha;
    static bool Active(GameBreak gb, string path) => Part(gb, path).activeSelf;
    static bool Logged(string line) => Host.Log.Contains(line);
    static bool InMainMenu() => Logged("Scene loaded: UI_MainMenu");


    [Fact]
    public void Stardust_KingsMessage_ThenCrash_ThenDust_ThenMainMenu_StartIgnoredDuringMessage()
    {
        GameBreak gb = Start(true, GAMEINFO_MIS.GAMEINFO_MIS_03, 0);
        MsgSys msg = GlobalWork.Instance.objMessage.GetComponent<MsgSys>();
        Image cover = GlobalManager.Instance.objFade.GetComponent<Image>();
        Assert.False(Active(gb, "_image_back"));
        TestHost.Until(Dt, () => msg.textWindow.gameObject.activeSelf, 12);
        Assert.Equal(0f, cover.canvasRenderer.GetAlpha());
        string page1 = msg.textWindow.text;
        // Space does not turn the page while the king's message shows; Return does.
        Host.Press(KeyCode.Space);
        Host.Frames(3, Dt);
        Assert.Equal(page1, msg.textWindow.text);
        Assert.False(Active(gb, "_animator_kingCrash") || Active(gb, "_image_skip") || InMainMenu());
        Host.Press(KeyCode.Return);
        Host.Frames(2, Dt);
        Assert.NotEqual(page1, msg.textWindow.text);
        Host.Press(KeyCode.Return);
        TestHost.Until(Dt, () => Active(gb, "_animator_kingCrash"), 5);
        Assert.False(msg.textWindow.gameObject.activeSelf);
        Assert.True(Active(gb, "_image_back") && Active(gb, "_image_skip"));
        // Ending the message at this point has set the stardust count to 6, and six of the ten
        // stardust images show later.
        Assert.Equal(6, GlobalWork.Instance.siGame.u16StarDustCount);
        TestHost.Until(Dt, () => Logged("SE SELECT 22"), 10);
        Assert.True(Logged("BGM BGM 4") && Active(gb, "_rect_kingCrachParticle"));
        Assert.InRange(Part(gb, "_image_skip").GetComponent<CanvasGroup>().alpha, 0.3f, 0.9f);   // the skip image pulses
        Assert.False(Active(gb, "_fade2D"));
        TestHost.Until(Dt, () => Active(gb, "_fade2D"), 20);
        Assert.Equal(6, Enumerable.Range(0, 10).Count(i => Active(gb, "_image_starDustArray" + i)));
        Assert.True(Active(gb, "_animator_starDust"));
        Assert.False(Active(gb, "_image_star"));
        TestHost.Until(Dt, () => Name(gb) == "Stardust", 10);
        Assert.Equal(1f, WindowAlpha(gb));
        // A stardust result shows its name with an empty size.
        Assert.Equal("", Size(gb));
        int wait = TestHost.Until(Dt, InMainMenu, 60);
        Assert.InRange(wait, 40, 50);   // the fade clears (0.45 s), 3 s wait, 1 s fade to black
    }

    [Fact]
    public void Stardust_StartAfterMessage_SkipsToFadeAndMainMenu()
    {
        GameBreak gb = Start(true, GAMEINFO_MIS.GAMEINFO_MIS_03, 0);
        MsgSys msg = GlobalWork.Instance.objMessage.GetComponent<MsgSys>();
        TestHost.Until(Dt, () => msg.textWindow.gameObject.activeSelf, 12);
        Host.Press(KeyCode.Return);
        Host.Frames(2, Dt);
        Host.Press(KeyCode.Return);
        TestHost.Until(Dt, () => Active(gb, "_animator_kingCrash"), 5);
        // Once the message is over, Space skips straight to the fade; the main menu follows about
        // 1 s later (9 to 11 frames).
        Host.Press(KeyCode.Space);
        Host.Frame(Dt);
        Assert.True(GlobalManager.Instance.objFade.activeSelf);
        Assert.InRange(TestHost.Until(Dt, InMainMenu, 15), 9, 11);
    }

    [Fact]
    public void FirstClear_NewStarOnly_NameFromTopCategory_SizeFromRadius_RecordWritten()
    {
        // Clear count 1 means this is the first clear, so only the new star is shown and the
        // record is written.
        GameBreak gb = Start(false, GAMEINFO_MIS.GAMEINFO_MIS_22, 1, w => w.u8CurrentClearLevel = GI_CLEVEL.GI_CLEVEL_C);
        TestHost.Until(Dt, () => Active(gb, "_image_skip"), 10);
        GlobalWork w = GlobalWork.Instance;
        // The top category, 3, becomes otStrID and the first catch-ranking entry.
        Assert.Equal(3, w.otStrID);
        Assert.Equal(Define.ON, w.siGame.u8SwAppearNewConstellation);
        Assert.Equal(3, w.siMission[22].u32CatchRanking[0]);
        // Radius 12.34 is stored as 123. The size text drops the last digit and splits the rest,
        // so 123 reads 1cm2mm and 45678 reads 4m56cm7mm.
        Assert.Equal(123, w.siMission[22].u32ClearSize);
        Assert.Equal((int)GI_CLEVEL.GI_CLEVEL_C, w.siMission[22].u8Rating);
        Host.Frame(Dt);
        Assert.True(Active(gb, "_animator_flashStar") && Logged("SE SELECT 20"));
        Assert.Equal(new Vector3(2, 2, 2), Part(gb, "_image_defaultStar").transform.localScale);
        Assert.False(Active(gb, "objDataWindow3"));
        TestHost.Until(Dt, () => Active(gb, "objDataWindow3"), 25);
        Assert.Equal("Pencil", Name(gb));
        Assert.Equal("1cm2mm", Size(gb));
        TestHost.Until(Dt, InMainMenu, 80);
        // A first clear plays no crash, so SE SELECT 22 is never logged.
        Assert.False(Logged("SE SELECT 22"));
    }

    [Fact]
    public void ClearSeenBefore_OldStarFirst_ThenCrash_ThenNewStar()
    {
        // Clear count 2 with a stored record shows the old star first, named from ranking 7
        // ("Cake") and sized from 45678.
        GameBreak gb = Start(false, GAMEINFO_MIS.GAMEINFO_MIS_22, 2, w =>
        {
            w.siMission[22].u32CatchRanking[0] = 7;
            w.siMission[22].u32ClearSize = 45678;
        });
        TestHost.Until(Dt, () => Active(gb, "objDataWindow3"), 10);
        Assert.Equal("Cake", Name(gb));
        Assert.Equal("4m56cm7mm", Size(gb));
        Assert.Equal(0, GlobalWork.Instance.siGame.u8SwAppearNewConstellation);
        TestHost.Until(Dt, () => WindowAlpha(gb) >= 1f, 20);
        Assert.False(Active(gb, "_animator_kingCrash"));
        TestHost.Until(Dt, () => Active(gb, "_animator_kingCrash"), 5);
        TestHost.Until(Dt, () => Logged("SE SELECT 22"), 10);
        // During the crash the data window has faded out; after it, the new star flashes and the
        // window shows the new record.
        Assert.Equal(0f, WindowAlpha(gb));
        Assert.False(Active(gb, "_animator_flashStar"));
        TestHost.Until(Dt, () => Active(gb, "_animator_flashStar"), 15);
        TestHost.Until(Dt, () => Name(gb) == "Pencil", 25);
        Assert.Equal("1cm2mm", Size(gb));
        TestHost.Until(Dt, InMainMenu, 80);
    }

    [Fact]
    public void NoCollectedCategory_GivesTheDefaultStarName()
    {
        // With no collected category, otStrID falls to 2 and the name falls to "Star".
        GameBreak gb = Start(false, GAMEINFO_MIS.GAMEINFO_MIS_22, 1, w => w.dicCollectedCategory.Clear());
        TestHost.Until(Dt, () => Active(gb, "objDataWindow3"), 40);
        Assert.Equal("Star", Name(gb));
        Assert.Equal(2, GlobalWork.Instance.otStrID);
    }

    [Fact]
    public void TwinkleStar_OffWithoutStardust_ScaledAndTwinklingWithIt()
    {
        GameBreak gb = Start(false, GAMEINFO_MIS.GAMEINFO_MIS_22, 1);
        // The night sky stays off when the stardust count is left at its default.
        Assert.False(Active(gb, "_animator_bg/NightSky"));

        // Start runs again with 50 stardust, which gives a sky of 100 particles.
        gb = Start(false, GAMEINFO_MIS.GAMEINFO_MIS_22, 1, w => w.siGame.u16StarDustCount = 50);
        Host.Frames(12, Dt);
        ParticleSystem sky = Part(gb, "_animator_bg/NightSky").GetComponent<ParticleSystem>();
        Assert.Equal(100, sky.main.maxParticles);
        ParticleSystem.Particle[] p = new ParticleSystem.Particle[100];
        Assert.Equal(100, sky.GetParticles(p));
        Assert.Contains(p, x => x.color.a < 1f);
        // Twinkling dims some stars, and every alpha stays between 0.5 and 1.
        Assert.All(p, x => Assert.InRange(x.color.a, 0.5f, 1f));

        // wholePercent is the share that twinkles: at 100 every star changes on each pass.
        Scenes.Set(sky.GetComponent<TwinkleStar>(), "wholePercent", 100);
        Host.Frames(6, Dt);
        sky.GetParticles(p);
        Assert.All(p, x => Assert.True(x.color.a < 1f));
    }
}
