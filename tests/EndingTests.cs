// The ending (EndingController, scene "Ending") and its earthlings (EndingEarthController).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndingTests
{
    /// <summary>
    /// Each simulated frame advances 0.1 s, so a frame count returned by TestHost.Until times Dt
    /// gives seconds, as the movie-length ranges below check.
    /// </summary>
    const float Dt = 0.1f;

    /// <summary>
    /// skipMovieMode is static and set before the scene starts, so the controller finds it already
    /// in place when it starts; the replay test shows the controller clears it again, so every
    /// Start sets it explicitly.
    /// </summary>
    static EndingController Start(bool skipMovie, Action setup = null)
    {
        EndingController.skipMovieMode = skipMovie;
        TestHost.Start("Ending", setup);
        return UnityEngine.Object.FindObjectOfType<EndingController>();
    }

    /// <summary>
    /// The path is relative to the controller's transform, so "parent/child" reaches nested objects
    /// such as the cousins under each itoko parent.
    /// </summary>
    static GameObject Part(EndingController c, string path)
    {
        return c.transform.Find(path).gameObject;
    }

    static string Content(EndingController c)
    {
        return Part(c, "_text_content").GetComponent<Text>().text;
    }

    static float Alpha(EndingController c)
    {
        return Part(c, "_text_content").GetComponent<Text>().canvasRenderer.GetAlpha();
    }


    [Fact]
    public void FirstEnding_PlaysMovie20_ThenCountsCaughtThings_ThenLargestSize_ThenFarView()
    {
        EndingController c = Start(false, () =>
        {
            GlobalWork w = GlobalWork.Instance;
            // With index 0 excluded by its empty category, indices 1, 4 and 10 remain, which is
            // why the first caption reads 3 objects.
            foreach (int no in new[] { 0, 1, 4, 10 })
                w.siGame.u8SwMonoCatch[no] = 1;   // 0 has an empty category: not counted
            // The expected pattern below (OUJI02 and OUJI04 shown, OUJI03 hidden under both
            // parents) follows this array's single 0.
            w.siGame.oujiArray = new[] { 1, 1, 0, 1 };
            // 1234567 is shown as "123m45cm6mm": 1234567 / 10 = 123456 mm = 123 m 45 cm 6 mm, the
            // last digit dropped; the smaller 65000 of mission 7 loses to it as the largest.
            w.siMission[3].u32ClearSize = 1234567;
            w.siMission[7].u32ClearSize = 65000;
        });
        TestHost.Until(Dt, () => Host.Log.Contains("movie 20 start"), 5);
        // A save with only some missions cleared gives the unfinished ending, and with it movie
        // 20.
        Assert.Equal(EndingController.ENDING_TYPE.UNFINISHED_CONSTELLATION, EndingController.GetEndingType());
        int movie = TestHost.Until(Dt, c.IsEndMovie, 60);
        // The movie ends after about three seconds of simulated time.
        Assert.InRange(movie * Dt, 2.9f, 3.5f);
        Assert.True(Part(c, "objEnding0").activeSelf);
        foreach (string parent in new[] { "_tran_itokoParent", "_tran_itokoParent2" })
        {
            Assert.True(Part(c, parent + "/OUJI02").activeSelf);
            Assert.False(Part(c, parent + "/OUJI03").activeSelf);
            Assert.True(Part(c, parent + "/OUJI04").activeSelf);
        }
        TestHost.Until(Dt, () => Host.Log.Contains("BGM BGM 7"), 20);
        Assert.Equal("Things rolled up: 3 objects", Content(c));
        // The caption fades in, and while it is shown the game manager is in its kinoko mode.
        TestHost.Until(Dt, () => Alpha(c) >= 1f, 30);
        Assert.True(GlobalWork.Instance.manGame.isEndingKinoko);
        TestHost.Until(Dt, () => Content(c).StartsWith("Largest"), 100);
        Assert.Equal("Largest size: 123m45cm6mm", Content(c));
        // Ending2 is started with true first and with false later, and the kinoko mode is over by
        // then.
        TestHost.Until(Dt, () => Host.Log.Contains("Ending2 StartGame(false)"), 80);
        Assert.Contains("Ending2 StartGame(true)", Host.Log);
        Assert.False(GlobalWork.Instance.manGame.isEndingKinoko);
        TestHost.Until(Dt, () => c.go_oujiStar.activeSelf && c.go_kinoko.activeSelf, 15);
        Transform camera = Part(c, "_cameraKinoko").transform;
        float z = camera.position.z;
        Host.Frame(Dt);
        // One frame after the far view appears, the kinoko camera has moved 0.01 towards negative
        // z, compared to four decimals.
        Assert.Equal(-0.01f, camera.position.z - z, 4);
    }

    [Fact]
    public void Replay_SkipsTheMovie_AndAllClearPicksMovie21()
    {
        EndingController c = Start(true);
        // In skip mode the movie counts as ended within two frames and no movie is logged at all.
        Host.Frames(2, Dt);
        Assert.True(c.IsEndMovie());
        Assert.False(EndingController.skipMovieMode);
        // With nothing changed in the save this gives FOR_EARCH, unlike the two constellation
        // endings.
        Assert.Equal(EndingController.ENDING_TYPE.FOR_EARCH, EndingController.GetEndingType());
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("movie"));

        c = Start(false, () =>
        {
            // Every mission cleared once switches to the finished ending and movie 21, which runs
            // about four seconds.
            foreach (SI_MISSION m in GlobalWork.Instance.siMission)
                m.u16ClearCount = 1;
        });
        int movie = TestHost.Until(Dt, c.IsEndMovie, 80);
        Assert.Contains("movie 21 start", Host.Log);
        Assert.InRange(movie * Dt, 3.9f, 4.5f);
        Assert.Equal(EndingController.ENDING_TYPE.FINISHED_CONSTELLATION, EndingController.GetEndingType());
    }

    [Fact]
    public void WithoutEnding2OrTheBackCamera_NoFarView_AndNothingFails()
    {
        EndingController c = Start(true);
        UnityEngine.Object.Destroy(c.ending2.gameObject);
        // Scenes.Set nulls the serialized back camera so the controller meets a missing reference
        // as well as the destroyed Ending2.
        Scenes.Set(c, "_cameraBack", null);
        TestHost.Until(Dt, () => Part(c, "_animator_kinoko").activeSelf, 200);
        // The kinoko animator turns on and then off; the extra frames after it give any far-view
        // step time to fail.
        TestHost.Until(Dt, () => !Part(c, "_animator_kinoko").activeSelf, 60);
        Host.Frames(20, Dt);
        Assert.False(c.go_oujiStar.activeSelf);
        Assert.False(c.go_kinoko.activeSelf);
        Assert.False(GlobalWork.Instance.manGame.GetComponent<Camera>().enabled);
        Assert.False(GlobalWork.Instance.manGame.isEndingKinoko);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception") || l.StartsWith("Ending2"));
    }

    [Fact]
    public void Earthling_FollowsTheMapRoll_OnlyInTheEndingMode()
    {
        Start(true);
        Transform earthling = GameObject.Find("Earthling").transform;
        // A roll sent before the game manager is enabled leaves the earthling untouched; the same
        // roll is applied once it is enabled.
        NativeHooks.Command(new[] { "roll", "y", "90" });
        Host.Frame(Dt);
        Assert.True(earthling.rotation == Quaternion.identity);
        TestHost.Until(Dt, () => GlobalWork.Instance.manGame.enabled, 30);
        Host.Frame(Dt);
        Assert.True(earthling.rotation == Quaternion.Euler(0f, 90f, 0f), earthling.rotation.eulerAngles.ToString());
    }
}
