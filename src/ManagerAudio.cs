/*
 * Plays the music and sounds on four sources. Initialize reads the saved volumes from Data, so
 * Data must be started first; the sound volume is shared by the sound, game and countdown sources.
 * The game sound is muted and unmuted separately from the countdown. countdownPaused records
 * whether PlayCountdown should resume the countdown or restart it.
 */
using UnityEngine;

public class ManagerAudio : MonoBehaviour, IManager
{
    public AudioSource music;
    public AudioSource sound;
    public AudioSource gameSound;
    public AudioSource countdown;

    public AudioClip clipWin;
    public AudioClip clipFail;
    public AudioClip clipMud;
    public AudioClip clipButton;
    public AudioClip clipCountdown;

    private bool countdownPaused;

    public float CountdownDuration
    {
        // Length of the countdown clip in seconds; this needs clipCountdown to be assigned.
        get { return clipCountdown.length; }
    }

    public void Initialize()
    {
        music.volume = Managers.Instance.Data.volumeMusic;
        sound.volume = Managers.Instance.Data.volumeSound;
        gameSound.volume = Managers.Instance.Data.volumeSound;
        countdown.volume = Managers.Instance.Data.volumeSound;
        countdown.clip = clipCountdown;
    }

    /// <summary>
    /// Resumes a paused countdown, else plays it from the start.
    /// </summary>
    public void PlayCountdown()
    {
        if (countdownPaused)
        {
            countdown.UnPause();
        }
        else
        {
            countdown.Play();
        }
        // Cleared either way, so the next call after a finished or stopped countdown plays it from
        // the start again.
        countdownPaused = false;
    }

    public void PauseCountdown()
    {
        countdown.Pause();
        countdownPaused = true;
    }

    public void TurnOffGameSound()
    {
        gameSound.mute = true;
    }

    public void TurnOnGameSound()
    {
        gameSound.mute = false;
    }

    public void StopBackGroundMusic()
    {
        music.Stop();
    }

    public void PLayWinMusic()
    {
        // A one-shot on the music source plays over the background music unless
        // StopBackGroundMusic was called first.
        music.PlayOneShot(clipWin);
    }

    public void PlayFailMusic()
    {
        music.PlayOneShot(clipFail);
    }

    public void PlayMudSound()
    {
        // Goes through gameSound, so it stays silent while TurnOffGameSound's mute is on.
        gameSound.PlayOneShot(clipMud);
    }

    public void PlayButtonSound()
    {
        sound.PlayOneShot(clipButton);
    }
}
