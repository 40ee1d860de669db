// Stand-in for the engine's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the Java
// side behind it: UnityPlayer.currentActivity is a stand-in activity that prints each call and
// answers as the Java side would, through a message to the scene object that carries the
// receiving component. No ad can be had here, and billing answers unpaid.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private const string Activity = "currentActivity";
        // Only a test's own call may make billing answer paid.
        internal static bool answerPaid;
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == Activity && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(Activity);
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            if (className != Activity)
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
            Debug.Log("activity: " + methodName + "(" + string.Join(", ", args) + ")");
            switch (methodName)
            {
                case "CreatInterstitial":
                    Answer("AdMobPlugin", "InterstitialReceiveAdFailed", "no ad can be had here");
                    break;
                case "Billing":
                case "BillingCycle":
                case "BillingNext":
                    if (answerPaid)
                        Answer("YDMM", "Handler_PaySucceed", "code:0,tradeID:0," + "paycode:" + args[0]);
                    else
                        Answer("YDMM", "Handler_PayFailed", "unpaid");
                    break;
                case "query":
                    Answer("YDMM", "onQueryFinish_Failed", "unpaid");
                    break;
                case "Unsub":
                    Answer("YDMM", "onUnsubscribeFinish", args[0].ToString());
                    break;
                case "ShowInterstitial":
                case "Init":
                case "Clean":
                case "UpdateLeaderboard":
                case "ShowLeaderboard":
                case "ShortMessageDisplay":
                    break;
                default:
                    throw new AndroidJavaException("java.lang.NoSuchMethodError: no method with name='" + methodName + "'");
            }
        }

        // As UnitySendMessage does: to the scene object that carries the receiving component.
        private static void Answer(string component, string methodName, string message)
        {
            GameObject receiver = Engine.sceneObjects.FirstOrDefault(go => Object.IsAlive(go)
                && go.components.Any(c => c.GetType().Name == component));
            if (receiver != null)
                receiver.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
