/*
 * Connects three share buttons to ShareSDK. Start registers the click handlers and the platform
 * configurations. HighestScoreScreenshot saves the screen to Highestscore.png, which ShowContent
 * later attaches as the shared image. A click waits 0.2 s, builds the share content and opens the
 * share view for the platform matching the button's name. Results are logged by
 * ShareResultHandler, while ShareResultShow turns a JSON status message into an Android toast.
 */
using UnityEngine;
using System;
using System.Collections;

public class SocialShare : MonoBehaviour
{


    public GameObject xinlang;
    public GameObject weixin;
	public GameObject tengxun;
    public UILabel sharelable;


    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(xinlang).onClick += ShowSocialShare;
        UIEventListener.Get(weixin).onClick += ShowSocialShare;
		UIEventListener.Get(tengxun).onClick += ShowSocialShare;


        // Names the GameObject that ShareSDK's native side sends its messages to.
        cn.sharesdk.unity3d.ShareSDK.setCallbackObjectName("Main Camera");

        cn.sharesdk.unity3d.ShareSDK.open("YOUR_SHARESDK_APP_KEY");

        System.Collections.Hashtable devInfo = new System.Collections.Hashtable();
        devInfo.Add("app_key", "YOUR_SINAWEIBO_APP_KEY");
        devInfo.Add("app_secret", "YOUR_SINAWEIBO_APP_SECRET");
        devInfo.Add("redirect_uri", "http://www.candygame.example");

        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.SinaWeibo, devInfo);

        System.Collections.Hashtable devInfo1 = new System.Collections.Hashtable();
        devInfo1.Add("app_key", "YOUR_TENCENTWEIBO_APP_KEY");
        devInfo1.Add("app_secret", "YOUR_TENCENTWEIBO_APP_SECRET");
        devInfo1.Add("redirect_uri", "http://www.candygame.example");
        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.TencentWeibo, devInfo1);

        //weixin
        System.Collections.Hashtable devInfo2 = new System.Collections.Hashtable();
        devInfo2.Add("app_id", "YOUR_WECHAT_APP_ID");
        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChatSession, devInfo2);
        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChatTimeline, devInfo2);
        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChatFav, devInfo2);
    }

    IEnumerator HighestScoreScreenshot()
    {
        // Waits 0.2 s before capturing. The file name matches the image path that ShowContent
        // builds from persistentDataPath.
        yield return new WaitForSeconds(0.2f);
        Application.CaptureScreenshot("Highestscore.png");
    }

    private void ShowSocialShare(GameObject game)
    {
        StartCoroutine(ShowContent(game.name));
    }

    IEnumerator ShowContent(string name0)
    {
        // The same 0.2 s delay precedes building the content on each click.
        yield return new WaitForSeconds(0.2f);

        System.Collections.Hashtable content = new System.Collections.Hashtable();
        content["content"] = "快来分享糖果恐龙传奇吧";
        content["image"] =  Application.persistentDataPath+ "/" + "Highestscore.png";
        content["title"] = "糖果恐龙传奇";
        content["url"] = "http://www.candygame.example";
        // ShareSDK expects the content type as the enum's integer value written as a string.
        content["type"] = System.Convert.ToString((int)cn.sharesdk.unity3d.ContentType.Image);
        cn.sharesdk.unity3d.ShareResultEvent evt = new cn.sharesdk.unity3d.ShareResultEvent(ShareResultHandler);

        // Button GameObjects must be named exactly "Xinlang", "Tengxun" or "Weixin"; any other
        // name opens no share view.
        switch (name0)
        {
             case "Xinlang":
                cn.sharesdk.unity3d.ShareSDK.showShareView(cn.sharesdk.unity3d.PlatformType.SinaWeibo, content, evt);
                break;
             case "Tengxun":
                cn.sharesdk.unity3d.ShareSDK.showShareView(cn.sharesdk.unity3d.PlatformType.TencentWeibo, content, evt);
                break;
             case "Weixin":
                cn.sharesdk.unity3d.ShareSDK.showShareView(cn.sharesdk.unity3d.PlatformType.WeChatSession, content, evt);
                break;
           
        }
    }


    void ShareResultHandler(cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, System.Collections.Hashtable shareInfo, System.Collections.Hashtable error, bool end)
    {
        // The outcome is only logged: success logs the share info as JSON, and failure logs the
        // error code and message.
        if (state == cn.sharesdk.unity3d.ResponseState.Success)
        {
            UnityEngine.Debug.Log("share result :");
            UnityEngine.Debug.Log(MiniJSON.jsonEncode(shareInfo));
        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
        {
            UnityEngine.Debug.Log("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Cancel)
        {
            UnityEngine.Debug.Log("cancel !");
        }
    }

    void ShareResultShow(string message)
    {
        print("nishiwodeai");
        // A message that is not a JSON object, or is empty, is ignored. A missing status converts
        // to 0 and shows nothing.
        System.Collections.Hashtable shareHash = MiniJSON.jsonDecode(message) as System.Collections.Hashtable;

        if (shareHash == null || shareHash.Count <= 0)
            return;
        int status = Convert.ToInt32(shareHash["status"]);

        switch (status)
        {
            // Statuses 1, 2 and 3 show the success, failure and cancel texts respectively.
            case 1:
                ShowShortMessage("分享成功");
                break;
            case 2:
                ShowShortMessage("分享失败");
                break;
            case 3:
                ShowShortMessage("取消分享");
                break;

        }
    }

    void ShowShortMessage(string message)
    {
        // Calls the Java method ShortMessageDisplay on the Android player's current activity; the
        // using blocks release the JNI references.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject player = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                player.Call("ShortMessageDisplay", message);
            }
        }
    }
}
