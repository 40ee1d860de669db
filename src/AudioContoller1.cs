/*
 * Once on Awake, sets this object's AudioSource volume to 70 percent of GameData.audioSize (1.0
 * gives 0.7); without an AudioSource nothing changes.
 */
using UnityEngine;

public class AudioContoller1 : MonoBehaviour
{
    GameData gamData;

    void Awake()
    {
        gamData = GameObject.FindGameObjectWithTag("GamDatMan").GetComponent<GameData>();
        ButtonAudioSize();
    }

    void ButtonAudioSize()
    {
        if (audio)
        {
            audio.volume = gamData.audioSize * 0.7f;
        }
    }

}
