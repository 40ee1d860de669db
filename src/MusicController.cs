/*
 * Pauses and resumes an AudioSource at the same playback time when the game is paused and
 * unpaused.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    private float audioPlayTime;
    private bool isPlaying;
    // Use this for initialization
    void Start()
    {

    }

    private void PlayAudio()
    {
        audio.Play();
    }

    private void PauseAudio()
    {
        audio.Pause();

    }

	private void StopAudio(){
	    audio.Stop();

	}

    /// <summary>
    /// If audio is playing, the flag is set and pausing saves the time. If it is silent but the
    /// flag is set, unpausing restores the time and plays; audio silent at pause stays silent.
    /// </summary>
    public void OnApplactionPause(bool ispause)
    {
        if (audio.isPlaying)
        {
            isPlaying = audio.isPlaying;
            if (ispause)
            {
                audioPlayTime = audio.time;
                audio.Pause();
            }

        }
        else if (isPlaying && (!audio.isPlaying))
        {
            isPlaying = audio.isPlaying;
            if (!ispause)
            {
                audio.time = audioPlayTime;
                audio.Play();
            }

        }
    }


}
