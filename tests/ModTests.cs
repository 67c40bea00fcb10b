// The mod: the launcher's save read at boot, the turbo repeat of the decide key, the debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mod;
using UnityEngine;
using Xunit;

public class ModTests : IDisposable
{
    /// <summary>
    /// Boot changes the current directory, so the original is kept here and restored in Dispose
    /// before the temporary folder is deleted.
    /// </summary>
    readonly string home = Environment.CurrentDirectory;
    readonly string folder = Directory.CreateTempSubdirectory("mod-tests-").FullName;

    /// <summary>
    /// The string ToString of the config gives with every option left at its default.
    /// </summary>
    const string Defaults = "rib=False, turbo=False, fs=False, mas1=False, cousin=PRINCE, km=DEFAULT, p=NONE";

    public void Dispose()
    {
        Environment.CurrentDirectory = home;
        Directory.Delete(folder, true);
    }

    /// <summary>Boots in the test folder, with the launcher's file holding these options (null: no file).</summary>
    void Boot(string options, string scene = "Boot")
    {
        Environment.CurrentDirectory = folder;
        if (options != null)
            File.WriteAllText("RPMUpdater-save.xml", "<?xml version=\"1.0\"?>\n<SaveData>\n  <windowX>40</windowX>\n" + options + "\n</SaveData>\n");
        TestHost.Start(scene);
    }

    static string Options(bool rib, bool turbo, string cousin, string model, string present)
    {
        // bool.ToString gives "True" or "False", lowered here to the XML form "true" or "false".
        return "  <rtaModOptions><runInBackground>" + rib.ToString().ToLower() + "</runInBackground><useTurbo>" + turbo.ToString().ToLower()
            + "</useTurbo><fastStart>false</fastStart><wandaWandaInMas1>false</wandaWandaInMas1><cousin>" + cousin
            + "</cousin><katamariModel>" + model + "</katamariModel><present>" + present + "</present></rtaModOptions>";
    }

    [Fact]
    public void TheLaunchersOptionsReachTheGameAtBoot()
    {
        // runInBackground true reaches Application.runInBackground, and the model and present
        // names reach the config values.
        Boot(Options(true, false, "RANDOM", "MAS3", "CAMERA"));
        ModConfigValues values = ModManager.Instance.config.values;
        Assert.True(Application.runInBackground);
        Assert.EndsWith("km=MAS3, p=CAMERA", values.ToString());
    }

    [Theory]
    [InlineData(null)]
    [InlineData("  <rtaModOptions><runInBackground>true</runInBackground>")]
    public void AMissingOrUnreadableFileGivesTheDefaults(string options)
    {
        Boot(options);
        Assert.Equal(Defaults, ModManager.Instance.config.values.ToString());
        Assert.False(Application.runInBackground);
    }

    [Theory]
    [InlineData(true, new[] { 0, 5, 8, 11, 14, 17 })]
    [InlineData(false, new[] { 0 })]
    public void AHeldDecideKeyRepeatsOnlyWithTurbo(bool useTurbo, int[] expected)
    {
        Boot(Options(false, useTurbo, "PRINCE", "DEFAULT", "NONE"));
        MyGame.InputController input = MyGame.InputController.Instance;
        Host.SetKey(KeyCode.Return, true);
        List<int> fired = new List<int>();
        for (int frame = 0; frame < 19; frame++)
        {
            Host.Frame();
            if (input.IsSelectDown(0))
                fired.Add(frame);
        }
        Host.SetKey(KeyCode.Return, false);
        Host.Frame();
        // Releasing the key stops select on the very next frame.
        Assert.False(input.IsSelectDown(0));
        Assert.Equal(expected, fired);
    }

    /// <summary>
    /// Throws on every Update so that an exception reaches the log handler during a frame.
    /// </summary>
    class Failing : MonoBehaviour
    {
        void Update()
        {
            throw new InvalidOperationException("broken update");
        }
    }

    [Fact]
    public void TheDebugLogTakesTheSceneTreeAndLaterExceptions()
    {
        Boot(null, "Quality");
        // The scene tree is written first; the exception from the frame after it is appended to
        // the same file.
        ModDebug.LogAllGameObjectNames();
        new GameObject("Broken").AddComponent<Failing>();
        Host.Frame();
        // The handler is detached before reading so no further messages are appended while the
        // file is read or after this test.
        Application.logMessageReceived -= ModDebug.HandleException;
        string[] log = File.ReadAllLines("debug.log");
        Assert.Equal(new[] { "==============", "logging GameObjects in 1 scenes", "=====logging scene Quality" }, log.Take(3));
        // Child objects are written as parent/child paths indented by two spaces.
        Assert.Contains("  Item0/TextItemExp0", log);
        Assert.Contains("logString: InvalidOperationException: broken update", log);
        Assert.Contains(log, l => l.Contains("Failing.Update"));
    }
}
