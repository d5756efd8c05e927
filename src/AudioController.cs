/*
 * Keeps two registries of Unity AudioSources, one for effect streams and one for music, plus an
 * enabled flag and a volume per category that Init restores from PlayerPrefs. Play calls set a
 * source's volume to the category volume times one or zero, start it and register it, while Stop
 * calls halt it and unregister it. Enable, volume and pause calls then sweep every registered
 * source of that category. Init must run before any play, stop or release call, because it creates
 * both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public static class AudioController {

    /// <summary>
    /// Each source is held at most once, and a non-looping source that ends by itself stays listed
    /// until StopStream or Release.
    /// </summary>
    private static List<AudioSource> streams;                               // список звуковых потоков
    private static List<AudioSource> musics;                                // список зоновых потоков

    private static bool sounds_enabled      = true;                         // разрешить или запретить проигрывание звуковых эфектов
    private static bool music_enabled       = true;                         // разрешить или запретить проигрывание музыкальных эфектов

    private static float sounds_volume      = 1;                            // громкость звуковых эфектов
    private static float music_volume       = 1;                            // громкость музыкальных эфектов


    public static void Init() {
        // Flags are stored as ints, with 1 meaning enabled, so any other stored number reads as
        // disabled; keys never saved leave the field defaults of enabled and volume 1.
        if (PlayerPrefs.HasKey("music_enabled")) {
            music_enabled = PlayerPrefs.GetInt("music_enabled") == 1 ? true : false;
        }
        if (PlayerPrefs.HasKey("sounds_enabled")) {
            sounds_enabled = PlayerPrefs.GetInt("sounds_enabled") == 1 ? true : false;
        }
        if (PlayerPrefs.HasKey("music_volume")) {
            music_volume = PlayerPrefs.GetFloat("music_volume");
        }
        if (PlayerPrefs.HasKey("sounds_volume")) {
            sounds_volume = PlayerPrefs.GetFloat("sounds_volume");
        }

        // The lists are replaced, not cleared, so sources registered before a repeated Init are
        // dropped without being stopped.
        streams = new List<AudioSource>();  
        musics = new List<AudioSource>();
    }
    public static void Release() {
        ReleaseSources(streams);
        ReleaseSources(musics);
    }
    /// <summary>
    /// Stops each source and empties the list; the sources themselves stay alive.
    /// </summary>
    private static void ReleaseSources(List<AudioSource> sources) {
        foreach (AudioSource source in sources) {
            source.Stop();
        }
        sources.Clear();
    }

    public static bool IsSoundsEnabled() {
        return sounds_enabled;
    }
    public static bool IsMusicEnabled() {
        return music_enabled;
    }

    //
    // ВКЛЮЧИТЬ-ВЫКЛЮЧИТЬ МУЗЫКУ
    public static void EnableSounds(bool enable) {
        // The flag only takes effect through the multiplier in SetSoundsVolume, so reapplying the
        // stored volume here is what mutes or restores the registered streams; it also saves the
        // volume again.
        sounds_enabled = enable;
        SetSoundsVolume(sounds_volume);
        PlayerPrefs.SetInt("sounds_enabled", enable ? 1 : 0);
    }
    public static void EnableMusic(bool enable) {
        music_enabled = enable;
        SetMusicVolume(music_volume);
        PlayerPrefs.SetInt("music_enabled", enable ? 1 : 0);
    }

    //
    // ГРОМКОСТЬ
    public static void SetSoundsVolume(float volume = 1) {
        sounds_volume = volume;
        // Volume 0.7 with sounds enabled puts 0.7 on each registered stream, and with sounds
        // disabled puts 0, while 0.7 is still stored and saved for later.
        SetVolume(streams, sounds_volume * (sounds_enabled ? 1 : 0));
        PlayerPrefs.SetFloat("sounds_volume", sounds_volume);
    }
    public static void SetMusicVolume(float volume = 1) {
        music_volume = volume;
        SetVolume(musics, music_volume * (music_enabled ? 1 : 0));
        PlayerPrefs.SetFloat("music_volume", music_volume);
    }
    /// <summary>
    /// Pause is applied to every listed source, including the muted ones of a disabled category.
    /// </summary>
    private static void PauseSources(List<AudioSource> sources, bool pause, bool enabled) {
        foreach (AudioSource source in sources) {
            if (pause) {
               source.Pause();
            } else {
                // Unpausing resumes the paused sources of an enabled category; one that ended by
                // itself stays silent. A disabled category stays paused.
                if (enabled) {
                    source.UnPause();
                }
            }
        }
    }
    public static void PauseStreams(bool pause) {
        PauseSources(streams, pause, sounds_enabled);
    }
    public static void PauseMusics(bool pause) {
        PauseSources(musics, pause, music_enabled);
    }
    public static void Pause(bool pause) {
        PauseStreams(pause);
        PauseMusics(pause);
    }
    private static void SetVolume(List<AudioSource> sources, float volume) {
        foreach (AudioSource source in sources) {
            source.volume = volume;
        }
    }
    private static void AddStream(AudioSource stream) {
        if (!ExistsStream(stream)) {
            streams.Add(stream);
        }
    }
    private static bool ExistsStream(AudioSource stream) {
        return streams.Contains(stream);
    }
    private static void RemoveStream(AudioSource stream) {
        if (ExistsStream(stream)) {
            streams.Remove(stream);
        }
    }

    //
    // ПОТОК
    public static void PlayStream(AudioSource stream, AudioClip clip = null, bool loop = false) {
        // A null clip keeps the clip the source already has. Loop is always overwritten,
        // defaulting to false here and to true in PlayMusic. Registering after Play lets later
        // volume, enable and pause sweeps reach this source.
        if (clip != null) {
            stream.clip = clip;
        }
        stream.loop       = loop;
        stream.volume     = sounds_volume * (sounds_enabled ? 1 : 0);
        stream.Play();
        AddStream(stream);
    }
    /// <summary>
    /// The source stays registered, so a later PauseStreams(false) resumes it if sounds are
    /// enabled.
    /// </summary>
    public static void PauseStream(AudioSource stream) {
        stream.Pause();
    }
    public static void StopStream(AudioSource stream) {
        stream.Stop();
        RemoveStream(stream);
    }



    //
    // МУЗЫКА
    private static void AddMusic(AudioSource music) {
        if (!ExistsMusic(music)) {
            musics.Add(music);
        }
    }
    private static bool ExistsMusic(AudioSource music) {
        return musics.Contains(music);
    }
    private static void RemoveMusic(AudioSource music) {
        if (ExistsMusic(music)) {
            musics.Remove(music);
        }
    }

    //
    // МУЗЫКА
    public static void PlayMusic(AudioSource music, AudioClip clip = null, bool loop = true) {
        if (clip != null) {
            music.clip = clip;
        }
        music.volume    = music_volume * (music_enabled ? 1 : 0);
        music.loop      = loop;
        music.Play();
        AddMusic(music);
    }
    public static void PauseMusic(AudioSource music) {
        music.Pause();
    }
    public static void StopMusic(AudioSource music) {
        music.Stop();
        RemoveMusic(music);
    }

    //
    // ЗВУК
    public static void PlaySound(AudioClip clip, Vector3 point = default(Vector3)) {
        // PlayClipAtPoint plays through a source that is never added to streams, so later volume
        // changes, muting or pausing do not reach it; when sounds are disabled nothing plays.
        if (sounds_enabled) {
            AudioSource.PlayClipAtPoint(clip, point, sounds_volume);                     
        }
    }
}
