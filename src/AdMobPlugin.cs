/*
 * Static front for interstitial ads: the static methods log and forward to AdMobPluginAndroid. The
 * instance methods ignore their string argument and raise the matching static event for any
 * subscriber, such as AdMobController.
 */
using UnityEngine;
using System;

public class AdMobPlugin : MonoBehaviour
{
    #region AdMob event handlers.

    /// <summary>
    /// Starting each event with an empty delegate lets the methods below raise it with no
    /// subscribers attached.
    /// </summary>
    public static event Action ReceivedAd = delegate { };
    public static event Action LeavingApplication = delegate { };
    public static event Action ReceivedAdFail = delegate { };
    #endregion

    #region Public methods

    // Load admob interstitial
    public static void CreatInterstitial()
    {
        Debug.Log("CreatInterstitial");
        AdMobPluginAndroid.CreatInterstitial();
    }

    // Show admob interstitial
    public static void ShowInterstitial()
    {
        Debug.Log("ShowInterstitial");
        AdMobPluginAndroid.ShowInterstitial();
    }
     #endregion
    public void InterstitialDidReceiveAd(string message)
    {
        Debug.Log("InterstitialDidReceiveAd");
        ReceivedAd();
    }


    public void AdViewWillLeaveApplication(string message)
    {
        LeavingApplication();
    }
    public void InterstitialReceiveAdFailed(string message)
    {
        ReceivedAdFail();
    }
}
