/*
 * Plays skill sounds on two sources: audios[0] for switchable, optionally looping music and
 * audios[1] for one-shots.
 */
using UnityEngine;

public class PlayerSkillMusic : MonoBehaviour {

	public AudioClip[] skillMusic;
	public AudioSource[] audios;
	// Use this for initialization
	void Start () {
	}

    public void PlayMusic(int i,bool isloop)
    {
		// An index of -1 means no new clip. The loop flag is still applied, so the current clip's
		// looping can change.
		if (i != -1) {

			audios [0].clip=skillMusic [i];
			audios [0].Play ();
						
		}
  
		AudioSourceIsLoop (isloop);
        
       
    }

    public  void PlayOneShotMusic(int i)
    {
        if (i != -1)
        {
			audios[1].PlayOneShot(skillMusic[i]);
        }
    }   

    private void AudioSourceIsLoop(bool isloop)
    {
        if (audios [0].loop != isloop) {
			audios[0].loop=isloop;
				}
    }
	
}
