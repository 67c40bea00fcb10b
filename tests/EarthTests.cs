// The Earth screen ("UI_MainMenu"): unlock chain, turning the globe, icon records, starting a mission, endless, the moon.
using System.Linq;
using DefineEnum;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EarthTests
{
    /// <summary>
    /// Starts UI_MainMenu with a callback that sets u16ClearCount to 1 for each listed mission
    /// index, then runs two frames so the asserts see the screen after its first updates.
    /// </summary>
    static void Open(params int[] cleared)
    {
        TestHost.Start("UI_MainMenu", () =>
        {
            foreach (int m in cleared)
                GlobalWork.Instance.siMission[m].u16ClearCount = 1;
        });
        Host.Frames(2);
    }

    /// <summary>
    /// Codes an icon's state as a string: C when the IconNN renderer shows, o when only
    /// IconNN_notClear shows, - when neither does, plus # when IconNN's collider is on; n = 5 gives
    /// the names Icon05 and Icon05_notClear, and an open, touchable icon reads o#.
    /// </summary>
    static string Icon(int n)
    {
        GameObject clear = GameObject.Find("Icon" + n.ToString("D2"));
        GameObject open = GameObject.Find("Icon" + n.ToString("D2") + "_notClear");
        return (clear.GetComponent<MeshRenderer>().enabled ? "C" : open.GetComponent<MeshRenderer>().enabled ? "o" : "-")
            + (clear.GetComponent<Collider>().enabled ? "#" : "");
    }

    static Text Label(string name)
    {
        return GameObject.Find("EarthCanvas/EarthUI/" + name).GetComponent<Text>();
    }

    static void Touch(int n)
    {
        // true stands for entering the icon's trigger, as a touch; the record test passes false to
        // leave it, and the frame after lets the screen react.
        Host.Trigger(GameObject.Find("Icon" + n.ToString("D2")), true);
        Host.Frame();
    }

    [Fact]
    public void StartOpensTheChainUpToTheFirstUnclearedEntry()
    {
        Open(1);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
        Assert.Equal("Earth", GameObject.Find("EarthCanvas/Title").GetComponent<Text>().text);
        // With only 01 cleared, 01 shows as cleared and 02 as open, both touchable, while 03, 04
        // and 11 stay hidden and untouchable.
        Assert.Equal(new[] { "C#", "o#", "-", "-", "-" }, new[] { 1, 2, 3, 4, 11 }.Select(Icon));
        // Without 10 cleared, the noMoonMode object is there, and neither the ending model nor the
        // moon sprite exists.
        Assert.NotNull(GameObject.Find("EarthCanvas/EarthUI/noMoonMode"));
        Assert.Null(GameObject.Find("EndingModel"));
        Assert.Null(GameObject.Find("MoonSprite"));

        // 05 is open but not cleared: the walk stops there, so the cleared 06 stays hidden.
        Open(1, 2, 3, 4, 6);
        Assert.Equal(new[] { "C#", "C#", "C#", "o#", "o#", "-", "-" }, new[] { 2, 3, 4, 5, 12, 6, 14 }.Select(Icon));
        Assert.NotNull(GameObject.Find("Eternal4"));
        Assert.Null(GameObject.Find("Eternal8"));
    }

    [Fact]
    public void IdleTurnsTheGlobeSlowlyAndArrowsTurnIt()
    {
        // The first enable starts the idle wait and its direction (up): after 15 s it turns about X at 14 deg/s.
        Open(1);
        Transform sphere = GameObject.Find("Sphere").transform;
        // 15 * 30 + 30 = 480 frames, which at 30 a second is 15 s of waiting and 1 s of turning,
        // so X should be near 14 deg; the range 10 to 18 leaves room, and Y stays 0.
        Host.Frames(15 * 30 + 30);
        Assert.InRange(sphere.rotation.eulerAngles.x, 10f, 18f);
        Assert.Equal(0f, sphere.rotation.eulerAngles.y, 1);

        Host.SetKey(KeyCode.RightArrow, true);
        // Holding right for 31 frames must turn the globe to between 69 and 71 deg about Y and
        // leave EarthPrince at 90 deg about its local Y.
        Host.Frames(31);
        Host.SetKey(KeyCode.RightArrow, false);
        Assert.InRange(sphere.rotation.eulerAngles.y, 69f, 71f);
        Assert.Equal(90f, GameObject.Find("EarthPrince").transform.localRotation.eulerAngles.y, 1);

        // A touch of an arrow between two of the idle wait's checks starts its 15 s again.
        Host.Frames(315);
        // The 315 frames before this press are 10.5 s at 30 a second since the arrow was released;
        // without the reset, the wait would end 135 frames later, inside the 180 checked below.
        Host.Press(KeyCode.UpArrow);
        Host.Frames(2);
        Quaternion turned = sphere.rotation;
        Host.Frames(180);
        Assert.True(turned == sphere.rotation);
    }

    [Fact]
    public void TouchShowsTheRecordAndLeaveClearsIt()
    {
        // Missions 1 to 6, 11 and 17 are cleared, and missions 2, 11 and 17 also get a size, a
        // catch count and u8Name_A, so their records have something to show.
        TestHost.Start("UI_MainMenu", () =>
        {
            SI_MISSION[] m = GlobalWork.Instance.siMission;
            foreach (int n in new[] { 1, 2, 3, 4, 5, 6, 11, 17 })
                m[n].u16ClearCount = 1;
            m[2].u32ClearSize = 12345;
            m[11].u16CatchCount_B = 7;
            m[17].u8Name_A = 1;
        });
        Host.Frames(2);
        // The first RawImage under EarthCanvas, inactive ones included, is the picture of the
        // touched mission.
        RawImage mono = GameObject.Find("EarthCanvas").GetComponentsInChildren<RawImage>(true)[0];

        Touch(2);
        // Touching logs SE SELECT 11; the record of 02 shows its goal and its stored size 12345
        // written as 1m23cm4mm, and no dialog opens.
        Assert.Contains("SE SELECT 11", Host.Log);
        Assert.Equal("Roll it up to 1m50cm", Label("Content").text);
        Assert.Equal("1m23cm4mm", Label("ContentDetail").text);
        Assert.Null(GameObject.Find("EarthCanvas/EarthUI/Dialog"));

        Touch(11);
        // Mission 11's catch count of 7 reads as 7 crabs and switches the picture to tex_kani.
        Assert.Equal("7 crabs", Label("ContentDetail").text);
        Assert.Equal("tex_kani", mono.texture.name);

        Touch(17);
        // With u8Name_A set, 17 hides ContentDetail and instead puts a name and a size, joined by
        // an ideographic space (U+3000), in ContentKumaOusi.
        Assert.False(Label("ContentDetail").enabled);
        Assert.Equal("Bear\u30001m80cm", Label("ContentKumaOusi").text);
        Assert.Equal("tex_ooguma1", mono.texture.name);

        // Passing false leaves the icon: Content and ContentKumaOusi both hide, and still no
        // dialog opens.
        Host.Trigger(GameObject.Find("Icon17"), false);
        Assert.False(Label("Content").enabled || Label("ContentKumaOusi").enabled);
        Assert.Null(GameObject.Find("EarthCanvas/EarthUI/Dialog"));

        // An open, uncleared icon shows only its name.
        Touch(7);
        // 07 is open because 01 to 06 are cleared.
        Assert.Equal("Roll it up to 30m", Label("Content").text);
        Assert.False(Label("ContentDetail").enabled);
    }

    [Fact]
    public void DecideStartsTheTouchedMission()
    {
        Open(1, 2);
        // Return with no icon touched starts nothing, so no SE SELECT 10 is logged within 60
        // frames.
        Host.Press(KeyCode.Return);
        Host.Frames(60);
        Assert.DoesNotContain("SE SELECT 10", Host.Log);

        Touch(2);
        Host.Press(KeyCode.Return);
        Host.Frames(25);
        // After a touch, Return logs SE SELECT 10; 25 frames later the fade is fully opaque but
        // the scene is still UI_MainMenu.
        Assert.Contains("SE SELECT 10", Host.Log);
        Assert.Equal(1f, GameObject.Find("Fade").GetComponent<Image>().color.a);
        Assert.Equal("UI_MainMenu", SceneManager.GetActiveScene().name);
        // 30 more frames make Select the only scene, with mission 02 chosen and a LoadMissionData
        // line logged with its game type and arguments.
        Host.Frames(30);
        Assert.Equal("Select", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal(GAMEINFO_MIS.GAMEINFO_MIS_02, GlobalWork.Instance.playMission);
        Assert.Contains("LoadMissionData GAMEINFO_MIS_02 GI_GAMETYPE_N combine \"\"", Host.Log);
    }

    [Fact]
    public void TheEndingIconReplaysTheEnding()
    {
        // Every mission from 1 to 21 except 13 and 20 is cleared; deciding on IconEnding loads
        // Ending within 40 frames, and the ending type is read two frames later as FOR_EARCH.
        Open(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 14, 15, 16, 17, 18, 19, 21);
        Host.Trigger(GameObject.Find("IconEnding"), true);
        Host.Press(KeyCode.Return);
        Host.Frames(40);
        Assert.Equal("Ending", SceneManager.GetActiveScene().name);
        Host.Frames(2);
        Assert.Equal(EndingController.ENDING_TYPE.FOR_EARCH, EndingController.GetEndingType());
    }

    [Fact]
    public void EndlessIsExplainedOnceThenItsDialogMaps03To22()
    {
        Open(1, 2, 3, 4);
        // The explanation text appears in the MsgSys message window of the global message object.
        MsgSys msg = GlobalWork.Instance.objMessage.GetComponent<MsgSys>();
        Touch(3);
        Host.Press(KeyCode.Return);
        Host.Frames(2);
        // The first decide on 03 shows the @SEL_MUSEIGEN_1 text in the current language instead of
        // starting anything.
        Assert.Equal(GlobalWork.Instance.localKingText.GetLocaliseText("@SEL_MUSEIGEN_1", (int)GlobalWork.Instance.language), msg.textWindow.text);
        // Two more presses step past the explanation; after them explainedEternal is 1 and
        // EternalDialog is open.
        for (int i = 0; i < 2; i++)
        {
            Host.Press(KeyCode.Return);
            Host.Frames(2);
        }
        Assert.Equal(1, GlobalWork.Instance.siGame.explainedEternal);
        Assert.NotNull(GameObject.Find("EternalDialog"));

        // Escape closes the dialog and the globe turns again; the next decide skips the explanation.
        Host.Press(KeyCode.Escape);
        Host.Frames(2);
        Assert.Null(GameObject.Find("EternalDialog"));
        // Holding left for three frames must move the globe off 0 deg about Y, which shows that
        // input works again once the dialog has closed.
        Host.SetKey(KeyCode.LeftArrow, true);
        Host.Frames(3);
        Host.SetKey(KeyCode.LeftArrow, false);
        Assert.NotEqual(0f, GameObject.Find("Sphere").transform.rotation.eulerAngles.y);
        // With explainedEternal already set, Return opens EternalDialog at once.
        Host.Press(KeyCode.Return);
        Host.Frames(2);
        Assert.NotNull(GameObject.Find("EternalDialog"));

        // One press of right in the dialog, then Return: 60 frames later Select runs mission 22,
        // although the touched icon was 03.
        Host.Press(KeyCode.RightArrow);
        Host.Frame();
        Host.Press(KeyCode.Return);
        Host.Frames(60);
        Assert.Equal("Select", SceneManager.GetActiveScene().name);
        Assert.Equal(GAMEINFO_MIS.GAMEINFO_MIS_22, GlobalWork.Instance.playMission);
    }

    [Fact]
    public void XSendsThePrinceToTheMoonOnlyWith10Cleared()
    {
        Open(1);
        // With only 01 cleared, X leaves the prince in place and GoMoon stays false.
        Host.Press(KeyCode.X);
        Host.Frame();
        Assert.NotNull(GameObject.Find("PrinceModel"));
        Assert.False(Object.FindObjectOfType<EarchRotator>().GoMoon);

        // With 10 cleared as well, the moon sprite shows, and X adds GoToMoon, removes
        // PrinceModel, sets GoMoon and empties the title.
        Open(1, 10);
        Assert.NotNull(GameObject.Find("MoonSprite"));
        Host.Press(KeyCode.X);
        Host.Frame();
        Assert.NotNull(GameObject.Find("GoToMoon"));
        Assert.Null(GameObject.Find("PrinceModel"));
        Assert.True(Object.FindObjectOfType<EarchRotator>().GoMoon);
        Assert.Equal("", GameObject.Find("EarthCanvas/Title").GetComponent<Text>().text);
    }
}
