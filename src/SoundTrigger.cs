/*
 * Maps named game events to SoundManager calls. Callers reach it through the instance that
 * SingletonManager holds, not through a static field of its own.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
    private const string MusicName = "BackgroundMusic";

    public static SoundTrigger Instance { get { return SingletonManager.Instance.SoundTrigger; } }

    public void PlayGemsEarned()
    {
        SoundManager.PlaySFX("GemsEarned");
    }

    public void PlayButtonClick()
    {
        SoundManager.PlaySFX("ButtonClick");
    }

    public void TurnMusicOff()
    {
        SoundManager.StopMusic();
    }

    public void SetMusicOn()
    {
        SoundManager.PlayMusic(MusicName);
    }
}
