/*
 * Loads an AdMob interstitial on Start and can show one, skipping both when GameData.RemoveAdd is
 * true. While this component is enabled it also logs the plugin's static ad events.
 */
using UnityEngine;

public class AdMobController : MonoBehaviour
{
    GameData gameData;

    private void Awake()
    {
        gameData = GameObject.FindWithTag("GamDatMan").GetComponent<GameData>();
    }

    void Start()
    {
        CreatInterstitial();
    }

    void CreatInterstitial()
    {
        if (gameData.RemoveAdd)
        {
            return;
        }
        else
            AdMobPlugin.CreatInterstitial();
    }

    void ShowInterstitial()
    {
        if (gameData.RemoveAdd)
        {
            return;
        }
        else
            AdMobPlugin.ShowInterstitial();  
    }

    void OnEnable()
    {
        //注册事件处理程序
        Debug.Log("Registering for AdMob Events");
        // Subscribing here and removing the same handlers in OnDisable keeps a disabled or
        // destroyed controller off the static events, which would otherwise keep referencing it.
        AdMobPlugin.ReceivedAd += HandleReceivedAd;
        AdMobPlugin.ReceivedAdFail += HandleReceivedAdFail;
        AdMobPlugin.LeavingApplication += HandleLeavingApplication;
    }

    void OnDisable()
    {
        //取消注册事件处理程序
        Debug.Log("Unregistering for AdMob Events");
        AdMobPlugin.ReceivedAd -= HandleReceivedAd;
        AdMobPlugin.ReceivedAdFail -= HandleReceivedAdFail;
        AdMobPlugin.LeavingApplication -= HandleLeavingApplication;
    }

    // 接收广告回调
    public void HandleReceivedAd()
    {
        Debug.Log("HandleReceivedAd event received");
    }
    // 接收广告回调
    public void HandleLeavingApplication()
    {
        Debug.Log("HandleLeavingApplication event received");
    }
    // 接收广告回调
    public void HandleReceivedAdFail()
    {
        Debug.Log("HandleReceivedAd event fail");
    }
}
