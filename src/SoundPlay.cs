using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound player: one AudioSource for music and one per sound effect, on the persistent
/// "KiwiSound" object that KiwiDefines creates on first use. Volumes follow the BGM/SFX settings.
/// </summary>
public class SoundPlay : MonoBehaviour
{
    /// <summary>
    /// Cleared by EffectManager when it preloads its effects; nothing reads it.
    /// </summary>
    public static bool isPlay;

    AudioSource music;
    Dictionary<KiwiDefines.SFX_NAME, AudioSource> sfx_list = new Dictionary<KiwiDefines.SFX_NAME, AudioSource>();

    float volume_music = 1f;
    float volume_sfx = 1f;

    float fade_time;
    float fade_remain;

    public static SoundPlay Create()
    {
        GameObject go = new GameObject("KiwiSound");
        DontDestroyOnLoad(go);
        SoundPlay sound = go.AddComponent<SoundPlay>();
        sound.music = go.AddComponent<AudioSource>();
        sound.music.loop = true;
        return sound;
    }

    public void PlayMusic(AudioClip clip)
    {
        fade_remain = 0f;
        if (music.clip == clip && music.isPlaying)
        {
            UpdateVolume();
            return;
        }
        music.clip = clip;
        UpdateVolume();
        music.Play();
    }

    /// <summary>
    /// Lowers the music to silence over fade_time seconds of real time, then stops it.
    /// </summary>
    public void StopMusic(float fade_time)
    {
        if (fade_time <= 0f)
        {
            fade_remain = 0f;
            music.Stop();
            return;
        }
        this.fade_time = fade_time;
        fade_remain = fade_time;
    }

    public void SetVolumeMusic(float volume)
    {
        volume_music = volume;
        UpdateVolume();
    }

    public void SetVolumeSFX(float volume)
    {
        volume_sfx = volume;
        UpdateVolume();
    }

    /// <summary>
    /// Each effect has its own source, so a looping one (the rain) can be stopped by name.
    /// </summary>
    public void PlaySFX(KiwiDefines.SFX_NAME name, AudioClip clip, bool loop)
    {
        AudioSource source;
        if (!sfx_list.TryGetValue(name, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            sfx_list.Add(name, source);
        }
        source.clip = clip;
        source.loop = loop;
        source.volume = volume_sfx * KiwiDefines.isSFX;
        source.Play();
    }

    public void StopSFX(KiwiDefines.SFX_NAME name)
    {
        AudioSource source;
        if (sfx_list.TryGetValue(name, out source))
            source.Stop();
    }

    public void UpdateVolume()
    {
        float fade = fade_remain > 0f ? fade_remain / fade_time : 1f;
        music.volume = volume_music * KiwiDefines.isBGM * fade;

        foreach (AudioSource source in sfx_list.Values)
            source.volume = volume_sfx * KiwiDefines.isSFX;
    }

    void Update()
    {
        if (fade_remain <= 0f)
            return;

        fade_remain -= Time.unscaledDeltaTime;
        if (fade_remain <= 0f)
        {
            fade_remain = 0f;
            music.Stop();
        }
        UpdateVolume();
    }
}
