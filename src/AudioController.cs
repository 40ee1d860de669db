/*
 * Once on Awake, copies GameData.musicSize into this object's AudioSource volume if it has one;
 * later changes to the setting are not picked up.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    GameData gamData;

    void Awake()
    {
        gamData = GameObject.FindGameObjectWithTag("GamDatMan").GetComponent<GameData>();
        MusicSize();
    }

    void MusicSize()
    {
        if (audio)
        {
            audio.volume = gamData.musicSize;
        }
    }
}
