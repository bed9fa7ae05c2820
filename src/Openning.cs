using UnityEngine;

/// <summary>
/// Settings made at start-up: the carrier whose payment codes are sent, and the music switch.
/// </summary>
public static class Openning
{
    /// <summary>"TELECOM", "CMCC" or "UNICOM".</summary>
    public static string SMSMODE = "CMCC";

    /// <summary>
    /// Mutes or unmutes the music playing now after the music switch changed (UIManager.MusicLock,
    /// true = on).
    /// </summary>
    public static void UpdateBGMVolume()
    {
        foreach (AudioSource source in GameAudioManager.bgms)
            if (source != null)
                source.mute = !UIManager.MusicLock;
    }
}
