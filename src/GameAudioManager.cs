using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds, each the prefab "Audios/{name}" with its AudioSource. PlayAudio follows
/// the sound switch (UIManager.SoundLock, true = on): nothing plays while it is off. PlayBGM and
/// PlayLoopBGM follow the music switch (UIManager.MusicLock, true = on): they play muted while it
/// is off, so Openning.UpdateBGMVolume can bring them back.
/// </summary>
public static class GameAudioManager
{
    // One-shot sounds are removed after this many seconds.
    const float OneShotTime = 5f;

    // The music sources still alive, for Openning.UpdateBGMVolume.
    internal static readonly List<AudioSource> bgms = new List<AudioSource>();

    public static void PlayAudio(string name)
    {
        if (UIManager.SoundLock)
            Object.Destroy(Play(name, false).gameObject, OneShotTime);
    }

    public static void PlayBGM(string name)
    {
        Object.Destroy(PlayMusic(name, false).gameObject, OneShotTime);
    }

    /// <summary>Returns the object with the looping source; the caller destroys it.</summary>
    public static GameObject PlayLoopBGM(string name)
    {
        return PlayMusic(name, true).gameObject;
    }

    static AudioSource PlayMusic(string name, bool loop)
    {
        AudioSource source = Play(name, loop);
        source.mute = !UIManager.MusicLock;
        bgms.RemoveAll(s => s == null);
        bgms.Add(source);
        return source;
    }

    static AudioSource Play(string name, bool loop)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Audios/" + name));
        go.name = name;
        AudioSource source = go.GetComponent<AudioSource>();
        source.loop = loop;
        source.Play();
        return source;
    }
}
