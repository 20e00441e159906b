// Replacement for the audio plugin's SoundManager: keeps the music and effects mute state; playing only logs (no audio here), nothing while muted.
using UnityEngine;

public static class SoundManager
{
    static string music;

    public static bool IsMusicMuted { get; private set; }
    public static bool IsSFXMuted { get; private set; }

    public static void MuteMusic(bool mute)
    {
        IsMusicMuted = mute;
        Debug.Log("music " + (mute ? "muted" : "on") + (music != null ? ": " + music : ""));
    }

    public static void MuteSFX(bool mute)
    {
        IsSFXMuted = mute;
        Debug.Log("sfx " + (mute ? "muted" : "on"));
    }

    public static void PlaySFX(string clip) { if (!IsSFXMuted) Debug.Log("play sfx " + clip); }

    public static void PlayMusic(string clip)
    {
        music = clip;
        if (!IsMusicMuted) Debug.Log("play music " + clip);
    }

    public static void StopMusic()
    {
        if (music != null && !IsMusicMuted) Debug.Log("stop music " + music);
        music = null;
    }
}
