/*
 * Assigns the inspector clip to this object's AudioSource and plays it at start.
 */
using UnityEngine;

public class BackGroundMusic : MonoBehaviour
{
	
    public AudioClip backGroundMusic;
    // Use this for initialization
    void Start()
    {
        audio.clip = backGroundMusic;
        audio.Play();
    }

}
