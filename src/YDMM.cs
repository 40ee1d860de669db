/*
 * Forwards billing calls to the current Android activity and turns its string replies into C#
 * events. Each public method opens the UnityPlayer class, fetches currentActivity and calls the
 * Java method of the same name with its arguments. Both handles are disposed at the end of the
 * using blocks. The reply handlers parse or store the reply string: success raises
 * PurchaseSuccesse with one field from the reply, and failure raises PurchaseFailure.
 */
using UnityEngine;
using System;

public class YDMM : MonoBehaviour
{
    /// <summary>
    /// Both events start with an empty handler, so raising them with no subscribers does not throw.
    /// </summary>
    public static event Action<string> PurchaseSuccesse = a => { };
    public static event Action PurchaseFailure = () => { };
    string myParameter;
    string result;
    private static YDMM _instance;
    /// <summary>
    /// Returns one shared instance, created on first access.
    /// </summary>
    public static YDMM Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new YDMM();
            }
            return _instance;
        }
    }

    public void Init(string APPID, string APPKEY)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("Init", APPID, APPKEY);
        }
    }
    public void Billing(string paycode, int productNum)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("Billing", paycode, productNum);
        }
    }
    public void BillingCycle(string paycode, int currentMonth)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("BillingCycle", paycode, currentMonth);
        }
    }
    public void BillingNext(string paycode)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("BillingNext", paycode);
        }
    }
    public void query(string paycode, string tradeID)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("query", paycode, tradeID);
        }
    }
    public void Clean()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("Clean");
        }
    }
    public void Unsub(string paycode)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("Unsub", paycode);
        }
    }
    /// <summary>
    /// Expects a comma-separated reply whose third field is a key:value pair, and raises
    /// PurchaseSuccesse with the value: for a,b,c:d it passes d. With fewer than three fields, or
    /// no colon in the third, the indexing throws before the event fires.
    /// </summary>
    private void Handler_PaySucceed(string parameter)
    {
        Debug.Log("fanhui" + parameter);
        string[] retu = parameter.Split(',');
        result = retu[1];
        string[] splits = result.Split(':');
        result = retu[2];
        string[] str = result.Split(':');
        PurchaseSuccesse(str[1]);
        Debug.Log("paycode:"+str[1]);
    }
    /// <summary>
    /// The raw reply is kept in myParameter; the failure event itself carries no data.
    /// </summary>
    private void Handler_PayFailed(string parameter)
    {
        myParameter= parameter;
        PurchaseFailure();
        Debug.Log("code:" + myParameter);
    }
    /// <summary>
    /// The query reply is only stored in myParameter, as are the failed-query and unsubscribe
    /// replies below.
    /// </summary>
    private void onQueryFinish_Succeed(string parameter)
    {
        myParameter = parameter;
    }
    private void onQueryFinish_Failed(string parameter)
    {
        myParameter = parameter;
    }
    private void onUnsubscribeFinish(string parameter)
    {
        myParameter = parameter;
    }
}
