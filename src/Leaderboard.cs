/*
 * Shows the three stored best heights from GameData at Start. Both public methods reach the
 * current Android activity through UnityPlayer and call a Java method on it: one sends the highest
 * score as a string, the other asks the activity to show the leaderboard.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour {
	public UILabel firsLabel;
	public UILabel secondLabel;
	public UILabel thirdLabel;
	private GameData gamedata;
	void Awake()
	{
		gamedata = GameObject.FindWithTag("GamDatMan").GetComponent<GameData>();
	}
    void Start()
	{
		LeaderboardInit();
	}
	void LeaderboardInit()
	{
		firsLabel.text = gamedata.highest.ToString();
		secondLabel.text = gamedata.secondhigh.ToString();
		thirdLabel.text = gamedata.thirdhigh.ToString();
	}
	public void UpLoadScore()
	{
		// The using blocks dispose the Java class and activity references after each call.
		using(AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject obj_Activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				obj_Activity.Call("UpdateLeaderboard", gamedata.highest.ToString());
			}
		}
	}
	public void ShowGameLeaderboard()
	{
		using(AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject obj_Activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				obj_Activity.Call("ShowLeaderboard");
			}
		}
	}
}
