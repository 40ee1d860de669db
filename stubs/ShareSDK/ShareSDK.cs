// Stand-in for the ShareSDK plug-in: keeps the callback object name and the platform configs,
// logs what it is asked to share, and answers failure, as no share service can be reached here.
using System.Collections;
using System.IO;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo,
        TencentWeibo,
        WeChatSession,
        WeChatTimeline,
        WeChatFav
    }

    public enum ContentType
    {
        Text,
        Image
    }

    public enum ResponseState
    {
        Begin,
        Success,
        Fail,
        Cancel
    }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        private static string callbackObjectName;
        private static readonly Hashtable platformConfigs = new Hashtable();

        public static void setCallbackObjectName(string name)
        {
            callbackObjectName = name;
        }

        /// <summary>
        /// Empty here; the real open starts the SDK with the given app key.
        /// </summary>
        public static void open(string key)
        {
        }

        public static void setPlatformConfig(PlatformType type, Hashtable configInfo)
        {
            platformConfigs[type] = configInfo;
        }

        public static void showShareView(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            string text = content == null ? null : content["content"] as string;
            string image = content == null ? null : content["image"] as string;
            bool imageExists = !string.IsNullOrEmpty(image) && File.Exists(image);
            Debug.Log("ShareSDK share to " + type + ": \"" + text + "\", image " + image
                + (imageExists ? " (exists)" : " (missing)"));

            Hashtable error = new Hashtable();
            error["error_code"] = -1;
            error["error_msg"] = "the share service can't be reached here";
            if (resultHandler != null)
            {
                // The handler runs at once, inside showShareView, whereas the real SDK calls it
                // later, once the share has ended.
                resultHandler(ResponseState.Fail, type, null, error, true);
            }

            GameObject callbackObject = callbackObjectName == null ? null : GameObject.Find(callbackObjectName);
            if (callbackObject != null)
            {
                callbackObject.SendMessage("ShareResultShow", "{\"status\":2}", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
