// Builder of the "UI_GameBreak" scene: what the scene would hold.
using UnityEngine;
using static Scenes;
using UnityEngine.UI;

public static class GameBreakScene
{
    public static void Build()
    {
        GameObject root = new GameObject("GameBreak");
        root.AddComponent<Canvas>();
        // The object references that AddFilled makes are what Get reads back below.
        GameBreak gb = Host.AddFilled<GameBreak>(root, 10);
        // The code only activates these; their clips start on activation.
        foreach (string name in new[] { "_animator_kingCrash", "_animator_flashStar", "_animator_starDust" })
        {
            Animator a = Get<Animator>(gb, name);
            a.clipLength = 2f;
            a.gameObject.SetActive(false);
        }
        Get<RectTransform>(gb, "_rect_kingCrachParticle").gameObject.SetActive(false);
        GameObject window = Get<GameObject>(gb, "objDataWindow3");
        window.AddComponent<CanvasGroup>();
        Get<Text>(gb, "_text_starName").transform.SetParent(window.transform, false);
        Get<Text>(gb, "_text_starSize").transform.SetParent(window.transform, false);
        GameObject fade = Get<Fade2D>(gb, "_fade2D").gameObject;
        fade.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(1920f, 1080f);
        fade.SetActive(false);
        // The dust images sit on a circle of radius 300 in 36-degree steps, so ten images go once
        // round. Image 1 is at 36 degrees, about (243, 176).
        Image[] dust = Get<Image[]>(gb, "_image_starDustArray");
        for (int i = 0; i < dust.Length; i++)
        {
            dust[i].rectTransform.localPosition = Quaternion.Euler(0f, 0f, 36f * i) * new Vector3(300f, 0f, 0f);
        }
        GameObject skip = Get<Image>(gb, "_image_skip").gameObject;
        UIAlphaChanger pulse = skip.AddComponent<UIAlphaChanger>();
        // The alpha changer's _canvasGruop field gets a new CanvasGroup added on the same skip
        // object.
        Set(pulse, "_canvasGruop", skip.AddComponent<CanvasGroup>());
        // The night sky behind the result, twinkling with the stardust gathered so far.
        GameObject sky = new GameObject("NightSky");
        sky.transform.SetParent(Get<Animator>(gb, "_animator_bg").transform, false);
        // The main module is a handle onto the system, so setting maxParticles on it changes the
        // system itself.
        ParticleSystem.MainModule main = sky.AddComponent<ParticleSystem>().main;
        // The sky holds at most 200 stars, and that cap also sizes ShowOne's particle buffer.
        main.maxParticles = 200;
        sky.AddComponent<TwinkleStar>();
    }
}
