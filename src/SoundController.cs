using System.Globalization;
using UnityEngine;

/// <summary>
/// The speaker: every sound it is asked for prints one line, e.g. "SE SELECT 10".
/// </summary>
public class SoundController : SingletonMonoBehaviour<SoundController>
{
    public enum eAudioMixerGroup
    {
        BGM,
        SE
    }

    public enum eChannel
    {
        BGM,
        SE
    }

    public void Play(eChannel channel, SoundData.eClipGroup group, int clip, bool loop = false, float vol = 1f,
        float delay = 0f, float pitch = 1f, float fadeTime = 0f)
    {
        Host.Print(channel + " " + group + " " + clip);
    }

    public void Stop(eChannel channel, float fadeTime = 0f, bool all = false)
    {
        Host.Print(channel + " stop");
    }

    public void Pause(eChannel channel)
    {
        Host.Print(channel + " pause");
    }

    public void UnPause(eChannel channel)
    {
        Host.Print(channel + " unpause");
    }

    /// <summary>
    /// The mixer volume of the group, 0 to 1; gWork's volumes are the caller's to keep.
    /// </summary>
    public void SetVolume(eAudioMixerGroup group, float value)
    {
        Host.Print("vol " + group + " " + value.ToString("G6", CultureInfo.InvariantCulture));
    }
}
