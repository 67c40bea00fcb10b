using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The game's sound: one AudioSource per channel (the children BGM and SE, in that order) plays the clip of the
/// asked bank and number; the mixer takes each group's volume.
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

    [SerializeField]
    private AudioMixer _mixer;

    private AudioSource[] _source;

    private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        _source = GetComponentsInChildren<AudioSource>();
    }

    public void Play(eChannel channel, SoundData.eClipGroup group, int clip, bool loop = false, float vol = 1f,
        float delay = 0f, float pitch = 1f, float fadeTime = 0f)
    {
        AudioSource source = _source[(int)channel];
        source.clip = Clip(group + " " + clip);
        source.loop = loop;
        source.volume = vol;
        source.pitch = pitch;
        source.PlayDelayed(delay);
    }

    /// <summary>
    /// The bank's clip of that name; the clips are blank placeholders.
    /// </summary>
    private AudioClip Clip(string name)
    {
        if (!_clips.TryGetValue(name, out AudioClip clip))
        {
            _clips[name] = clip = AudioClip.Create(name, 1, 1, 44100, false);
        }
        return clip;
    }

    public void Stop(eChannel channel, float fadeTime = 0f, bool all = false)
    {
        _source[(int)channel].Stop();
    }

    public void Pause(eChannel channel)
    {
        _source[(int)channel].Pause();
    }

    public void UnPause(eChannel channel)
    {
        _source[(int)channel].UnPause();
    }

    /// <summary>
    /// The mixer volume of the group, 0 to 1; gWork's volumes are the caller's to keep.
    /// </summary>
    public void SetVolume(eAudioMixerGroup group, float value)
    {
        _mixer.SetFloat(group.ToString(), value);
    }
}
