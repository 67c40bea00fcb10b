// Builder of the "UI_GameBreak" scene: what the scene would hold.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameBreakScene
{
    public static void Build()
    {
        GameObject root = new GameObject("GameBreak");
        root.AddComponent<Canvas>();
        GameBreak gb = Host.AddFilled<GameBreak>(root, 10);
        // The code only activates these; their clips start on activation.
        foreach (string name in new[] { "_animator_kingCrash", "_animator_flashStar", "_animator_starDust" })
        {
            Animator a = Field<Animator>(gb, name);
            a.clipLength = 2f;
            a.gameObject.SetActive(false);
        }
        Field<RectTransform>(gb, "_rect_kingCrachParticle").gameObject.SetActive(false);
        GameObject window = Field<GameObject>(gb, "objDataWindow3");
        window.AddComponent<CanvasGroup>();
        Field<Text>(gb, "_text_starName").transform.SetParent(window.transform, false);
        Field<Text>(gb, "_text_starSize").transform.SetParent(window.transform, false);
        GameObject fade = Field<Fade2D>(gb, "_fade2D").gameObject;
        fade.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(1920f, 1080f);
        fade.SetActive(false);
        Image[] dust = Field<Image[]>(gb, "_image_starDustArray");
        for (int i = 0; i < dust.Length; i++)
        {
            dust[i].rectTransform.localPosition = Quaternion.Euler(0f, 0f, 36f * i) * new Vector3(300f, 0f, 0f);
        }
        GameObject skip = Field<Image>(gb, "_image_skip").gameObject;
        UIAlphaChanger pulse = skip.AddComponent<UIAlphaChanger>();
        pulse.GetType().GetField("_canvasGruop", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pulse, skip.AddComponent<CanvasGroup>());
        // The night sky behind the result, twinkling with the stardust gathered so far.
        GameObject sky = new GameObject("NightSky");
        sky.transform.SetParent(Field<Animator>(gb, "_animator_bg").transform, false);
        ParticleSystem.MainModule main = sky.AddComponent<ParticleSystem>().main;
        main.maxParticles = 200;
        sky.AddComponent<TwinkleStar>();
    }

    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }
}
