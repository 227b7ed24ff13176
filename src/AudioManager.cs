using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Music and sound effects for the whole game. Init makes one audio object, kept across scene
/// loads, with a source for the music, one for effects and one for each looping sound.
/// </summary>
public static class AudioManager
{
    private static GameObject go_audio;
    private static AudioSource source_music;
    private static AudioSource source_fx;
    private static Dictionary<AudioClip, AudioSource> sources_loop = new Dictionary<AudioClip, AudioSource>();
    private static bool enable_fx, enable_music;

    /// <summary>
    /// Only the first call makes the audio object; the switches are read from the saved settings.
    /// </summary>
    public static void Init()
    {
        if (go_audio != null)
            return;

        go_audio = new GameObject("AudioManager");
        Object.DontDestroyOnLoad(go_audio);
        source_music = go_audio.AddComponent<AudioSource>();
        source_music.loop = true;
        source_fx = go_audio.AddComponent<AudioSource>();
        sources_loop.Clear();
        enable_fx = PlayerPrefs.GetInt("k_fx", 1) == 1;
        enable_music = PlayerPrefs.GetInt("k_music", 1) == 1;
    }

    public static void PlayMusic(AudioClip _clip)
    {
        source_music.clip = _clip;
        PlayMusic();
    }

    /// <summary>
    /// Plays the current music again, if the music is on.
    /// </summary>
    public static void PlayMusic()
    {
        if (enable_music && source_music.clip != null)
            source_music.Play();
    }

    public static void StopMusic()
    {
        source_music.Stop();
    }

    public static void SetMusicPitch(float _pitch)
    {
        source_music.pitch = _pitch;
    }

    public static float GetMusicPitch()
    {
        return source_music.pitch;
    }

    /// <summary>
    /// A sound effect, once. A missing clip plays nothing.
    /// </summary>
    public static void Play(AudioClip _clip)
    {
        if (enable_fx && _clip != null)
            source_fx.PlayOneShot(_clip);
    }

    /// <summary>
    /// Loops the clip on its own source until StopSound_Loop or StopAllSounds_Loop.
    /// </summary>
    public static void PlaySound_Loop(AudioClip _clip)
    {
        if (!enable_fx || _clip == null)
            return;

        AudioSource _source;
        if (!sources_loop.TryGetValue(_clip, out _source))
        {
            _source = go_audio.AddComponent<AudioSource>();
            _source.clip = _clip;
            _source.loop = true;
            sources_loop.Add(_clip, _source);
        }
        _source.Play();
    }

    public static void StopSound_Loop(AudioClip _clip)
    {
        AudioSource _source;
        if (_clip != null && sources_loop.TryGetValue(_clip, out _source))
            _source.Stop();
    }

    public static void StopAllSounds_Loop()
    {
        foreach (AudioSource _source in sources_loop.Values)
            _source.Stop();
    }

    public static bool IsEnable_fx()
    {
        return enable_fx;
    }

    public static void SetEnable_fx(bool _enable)
    {
        enable_fx = _enable;
        PlayerPrefs.SetInt("k_fx", _enable ? 1 : 0);
        if (!_enable)
            StopAllSounds_Loop();
    }

    public static bool IsEnableMusic()
    {
        return enable_music;
    }

    /// <summary>
    /// Turning the music off stops it; turning it on plays it again.
    /// </summary>
    public static void SetEnable_music(bool _enable)
    {
        enable_music = _enable;
        PlayerPrefs.SetInt("k_music", _enable ? 1 : 0);
        if (_enable)
            PlayMusic();
        else
            StopMusic();
    }
}
