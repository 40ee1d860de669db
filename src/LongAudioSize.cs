/*
 * Sets this object's AudioSource volume from GameData.audioSize in Awake.
 */
using UnityEngine;

public class LongAudioSize : MonoBehaviour
{
    private GameData gamData;


    void Awake()
    {
        gamData = GameObject.FindGameObjectWithTag("GamDatMan").GetComponent<GameData>();
        ButtonAudioSize();

    }

    private void ButtonAudioSize()
    {
        if (audio)
        {
            // Scales the stored size by 0.2, so a size of 5 gives full volume; objects without an
            // AudioSource are left alone.
            audio.volume = gamData.audioSize * 0.2f;
        }

    }

   
}
