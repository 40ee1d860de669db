/*
 * Calls CreatInterstitial or ShowInterstitial on the current Unity Android activity through JNI,
 * so the activity's Java class must define those methods. The using blocks release both Java
 * references after each call.
 */
using UnityEngine;

public class AdMobPluginAndroid
{
	#region Public methods

	// Load Admob interstitial
	public static void CreatInterstitial()
	{
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject obj_Activity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity"))
		{
            obj_Activity.Call("CreatInterstitial");
		}
	}

    public static void ShowInterstitial()
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject obj_Activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            obj_Activity.Call("ShowInterstitial");
        }
    }
 	#endregion
}
