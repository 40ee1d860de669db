using UnityEngine;
using System.Collections;

public class GameSceneLoading : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(LoadingScene());
	}
	
	// Update is called once per frame
	void Update () {}

	IEnumerator LoadingScene()
	{
		// The short wait gives the loading screen time to show before the scene load blocks.
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("GameScene");//加载 GameScene
	}
}
