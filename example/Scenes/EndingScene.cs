// Builder of the "Ending" scene: what the scene would hold.
using UnityEngine;
using static Scenes;

public static class EndingScene
{
    public static void Build()
    {
        GameObject game = new GameObject("GameManager");
        // The camera renders into a 1280x720 texture with a 24-bit depth buffer, not to the
        // screen.
        game.AddComponent<Camera>().targetTexture = new RenderTexture(1280, 720, 24);
        // The GameManager is present but disabled, so its own update does not run in this scene.
        game.AddComponent<GameManager>().enabled = false;
        new GameObject("Simulation").AddComponent<PS2KatamariSimulation>();
        new GameObject("Earthling").AddComponent<EndingEarthController>();

        GameObject root = new GameObject("EndingController");
        // Every object below is found by name under the controller. AddFilled must have made each
        // one, or Find returns null.
        EndingController ending = Host.AddFilled<EndingController>(root);
        Transform t = root.transform;
        // The two movies are listed with lengths 3 and 4.
        t.Find("_uiMoviePlayer").GetComponent<UIMoviePlayer>().movies = new[]
        {
            new UIMoviePlayer.Movie { name = "20", length = 3f },
            new UIMoviePlayer.Movie { name = "21", length = 4f },
        };
        t.Find("_animator_oujiStar").GetComponent<Animator>().clipLength = 10f;
        t.Find("_animator_kinoko").GetComponent<Animator>().clipLength = 4f;
        t.Find("_cameraKinoko").position = new Vector3(0f, 0f, -10f);
        t.Find("objEnding0").gameObject.SetActive(false);
        new GameObject("board").transform.SetParent(t.Find("jungleBoard"), false);
        foreach (string mesh in new[] { "head_tawara_m", "body01_m", "hand_m", "OUJI23_m" })
            Child(t.Find("objJungle0"), mesh).AddComponent<MeshRenderer>();
        foreach (string parent in new[] { "_tran_itokoParent", "_tran_itokoParent2" })
            for (int i = 2; i <= 24; i++)
                Child(t.Find(parent), "OUJI" + i.ToString("00"));
        // Each pair names a float field of EndingController and the value Set writes into it by
        // reflection.
        Timings(ending, ("_monoCountAppearTime", 0.1f), ("_monoCountDisappearTime", 0.8f), ("_katamariAppearTime", 0.95f),
            ("_katamariDisappearTime", 0.5f), ("_mojiAppearTime", 0.6f), ("_farOujiStarWait", 1f), ("_farKinokoWait", 1f),
            ("speedKinokoCamera", 0.1f), ("waitSymcGameCamera", 0f));
    }

    static void Timings(EndingController ending, params (string field, float value)[] values)
    {
        foreach (var (field, value) in values)
            Set(ending, field, value);
    }
}
