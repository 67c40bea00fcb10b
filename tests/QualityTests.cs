// The settings screen: the "Quality" scene as the example builds it, its saved file and the restore watcher.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tests share one settings file and the static QualitySetting instance, so each test begins
/// with NewProcess and Dispose puts both back; TestHost turns off parallel runs for the same
/// reason.
/// </summary>
public class QualityTests : IDisposable
{
    /// <summary>
    /// This is the folder TestHost.Start sets as Application.persistentDataPath, plus
    /// "Setting/quality.setting", which is where the tests read the saved settings back from.
    /// </summary>
    static readonly string SettingsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId, "Setting", "quality.setting");

    /// <summary>A new process: no settings object yet, and the given settings saved (null: none).</summary>
    static void NewProcess(string saved)
    {
        // Setting the private static field to null through reflection drops the settings object,
        // so the next start reads the file again as a new process would.
        typeof(QualitySetting).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The folder must exist before WriteAllText; File.Delete does not throw when the file is
        // absent.
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
        File.Delete(SettingsFile);
        if (saved != null)
            File.WriteAllText(SettingsFile, saved);
    }

    public void Dispose()
    {
        // A test that left the window minimized must not carry that into the next test.
        NativeHooks.SetMinimized(false);
        NewProcess(null);
    }

    static string Lines()
    {
        // Reads the value texts TextItemExp0 to TextItemExp7 joined by "|"; with nothing saved
        // this gives "1280x720|Windowed|ON|High|x4|ON|ON|ON".
        return string.Join("|", Enumerable.Range(0, 8).Select(i => GameObject.Find("TextItemExp" + i).GetComponent<Text>().text));
    }

    static void Key(KeyCode key, int frames = 2)
    {
        Host.Press(key);
        Host.Frames(frames);
    }

    static GameObject Part(string name)
    {
        // Transform.Find also returns inactive children, unlike GameObject.Find, so the overlays
        // can still be checked after they are hidden.
        return GameObject.Find("Canvas").transform.Find(name).gameObject;
    }

    [Fact]
    public void ChangesAreSavedEncryptedAndComeBackAtTheNextStart()
    {
        NewProcess(null);
        TestHost.Start("Quality");
        Host.Frame();
        Assert.Equal("1280x720|Windowed|ON|High|x4|ON|ON|ON", Lines());
        Key(KeyCode.RightArrow, 8);
        Assert.Equal("1920x1080", Screen.width + "x" + Screen.height);
        Key(KeyCode.DownArrow);
        // Left on the second line (Windowed) starts a mode change; the loading object shows on the
        // first frame and the black image on the next.
        Host.Press(KeyCode.LeftArrow);
        Host.Frame();
        Assert.True(Part("objLoading").activeSelf);
        Host.Frame();
        Assert.True(Part("rimgBlack").activeSelf);
        // By the second frame the loading icon has turned to 354 degrees on z.
        Assert.Equal(354f, Part("objLoading/icon").transform.eulerAngles.z, 2);
        Host.Frames(20);
        Assert.False(Part("objLoading").activeSelf || Part("rimgBlack").activeSelf);
        Assert.Equal(FullScreenMode.ExclusiveFullScreen, Screen.fullScreenMode);
        // From the second line, four steps down reach the sixth line, whose ON then becomes OFF.
        for (int i = 0; i < 4; i++)
            Key(KeyCode.DownArrow);
        Key(KeyCode.LeftArrow, 4);
        Assert.Equal("1920x1080|Full screen|ON|High|x4|OFF|ON|ON", Lines());
        Key(KeyCode.Escape);
        Assert.Null(GameObject.Find("Canvas"));
        string file = File.ReadAllText(SettingsFile);
        // An encrypted file holds no plain commas. Decrypted, it has one index per line, each
        // followed by a comma: 1920x1080 is 0, Full screen is 0, High is 0, x4 is 1, ON is 1 and
        // OFF is 0.
        Assert.DoesNotContain(",", file);
        Assert.Equal("0,0,1,0,1,0,1,1,", Crypt.Decrypt(file));

        // The file is kept this time, so the second start loads what was just saved.
        typeof(QualitySetting).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        TestHost.Start("Quality");
        Host.Frame();
        Assert.Equal("1920x1080|Full screen|ON|High|x4|OFF|ON|ON", Lines());
        Assert.Equal(FullScreenMode.ExclusiveFullScreen, Screen.fullScreenMode);
        PostProcessingProfile pps = GameObject.Find("Main Camera").GetComponent<PostProcessingBehaviour>().profile;
        // The last three lines drive the camera profile: OFF, ON, ON gives ambient occlusion off,
        // vignette on and depth of field on.
        Assert.Equal((false, true, true), (pps.ambientOcclusion.enabled, pps.vignette.enabled, pps.depthOfField.enabled));
    }

    [Fact]
    public void InputDuringAChangeIsIgnoredAndTheBackIconClosesLikeCancel()
    {
        NewProcess(null);
        TestHost.Start("Quality");
        Host.Frame();
        Key(KeyCode.RightArrow);
        // The first change is still running, so the key, the Button0L click and the icon click
        // that follow must leave no log entry and no change.
        Host.Log.Clear();
        Key(KeyCode.RightArrow, 1);
        Host.Click(GameObject.Find("Button0L"));
        Host.Click(GameObject.Find("Image_icon"));
        Host.Frames(8);
        Assert.Empty(Host.Log);
        Assert.Equal("1920x1080", Lines().Split('|')[0]);
        Host.Click(GameObject.Find("Image_icon"));
        Host.Frame();
        Assert.Null(GameObject.Find("Canvas"));
        // Closing with the icon saves like Escape: resolution 0 (1920x1080), mode 1 (Windowed),
        // the rest at their defaults.
        Assert.Equal("0,1,1,0,1,1,1,1,", Crypt.Decrypt(File.ReadAllText(SettingsFile)));
    }

    [Fact]
    public void ChangeIndexWrapsBothWays()
    {
        NewProcess(null);
        TestHost.Start("Boot");
        QualitySetting q = QualitySetting.Instance;
        // High minus one wraps to Low, and Low plus one wraps back to High.
        q.ChangeIndex(3, -1);
        Assert.Equal("Low", q.GetItemName(3));
        q.ChangeIndex(3, 1);
        Assert.Equal("High", q.GetItemName(3));
        // Windowed (1) steps to Full screen (0), then wraps to Borderless, which is applied at
        // once as FullScreenWindow.
        q.ChangeIndex(1, -1);
        q.ChangeIndex(1, -1);
        Assert.Equal("Borderless", q.GetItemName(1));
        Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);
    }

    [Theory]
    [InlineData("9,1,0,2,2,0,0,0,", "1280x720|Windowed|OFF|Low|x2|OFF|OFF|OFF", 2)]
    [InlineData(null, "1280x720|Windowed|ON|High|x4|ON|ON|ON", 4)]
    public void LoadClampsEachSavedValueToItsLine(string saved, string lines, int antiAliasing)
    {
        // null: a file that is not encrypted settings, read as nothing saved.
        NewProcess(saved == null ? "not a settings file" : Crypt.Encrypt(saved));
        TestHost.Start("Quality");
        Host.Frame();
        Assert.Equal(lines, Lines());
        Assert.Equal(antiAliasing, QualitySettings.antiAliasing);
    }

    [Theory]
    [InlineData("0,0,1,0,1,1,1,1,", 1)]
    [InlineData("0,1,1,0,1,1,1,1,", 0)]
    public void RestoringTheWindowReappliesAFullScreenResolutionOnce(string saved, int applied)
    {
        NewProcess(Crypt.Encrypt(saved));
        TestHost.Start("Boot");
        Host.Frames(3);
        NativeHooks.SetMinimized(true);
        Host.Frames(3);
        // The log is cleared after minimizing, so only the calls made on restore are counted.
        Host.Log.Clear();
        NativeHooks.SetMinimized(false);
        Host.Frames(3);
        Assert.Equal(applied, Host.Log.Count(l => l == "Screen 1920x1080 ExclusiveFullScreen"));
        // Saved Full screen reapplies 1920x1080 ExclusiveFullScreen exactly once. Saved Windowed
        // makes no Screen call at all.
        Assert.Equal(applied, Host.Log.Count(l => l.StartsWith("Screen")));
    }
}
