/*
 * Drives the game through its outside services and checks what each one sends out. It covers the
 * interstitial ad requests and their answers, the YDMM billing calls with their purchase events,
 * and the three share buttons with their answers. Calls to Android code appear in the engine
 * output as "activity: ..." lines. Most asserts read that text, taken either from what Play.Lines
 * returns or from a StringWriter set as Engine.Output just before the calls under test.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The outside services: ads, billing, share.</summary>
    public class ServiceTests
    {
        // The player dies some 9 s after loading; the 5 s revive panel runs out by 15 s.
        private const string ToGameOver = "load GameSceneLoading;run 15";

        private static int Count(string text, string part)
        {
            // Regex.Escape makes the brackets and dots in part match literally, so a call text
            // such as "activity: ShowInterstitial()" is counted as plain text rather than as a
            // pattern.
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void InterstitialIsAskedAtStartAndShownAtGameOver()
        {
            Play.Start();
            // Loading asks for an interstitial at once, and that request answers with a failure.
            // At game over the ad is shown exactly once.
            string shown = Play.Lines(ToGameOver + ";show");
            Assert.Contains("activity: CreatInterstitial()", shown);
            Assert.Contains("HandleReceivedAd event fail", shown);
            // IndexOf returns -1 for a missing text, so this order check alone would pass without
            // any ad line. The count below proves the line is really there.
            Assert.True(shown.IndexOf("activity: ShowInterstitial()") < shown.IndexOf("label HighScore:"));
            Assert.Equal(1, Count(shown, "activity: ShowInterstitial()"));
            Assert.DoesNotContain("[error]", shown);
        }

        [Fact]
        public void AdAnswersReachTheControllerOnceAndAdRemovalStopsEveryAd()
        {
            Play.Start();
            Play.Lines("load GameSceneLoading;run 1");
            StringWriter output = new StringWriter();
            Engine.Output = output;
            // SendMessage calls each answer method by name on the main camera. The matching
            // handler line must then appear in the captured output.
            GameObject.Find("Main Camera").SendMessage("InterstitialDidReceiveAd", "ok");
            GameObject.Find("Main Camera").SendMessage("AdViewWillLeaveApplication", "ok");
            Assert.Contains("HandleReceivedAd event received", output.ToString());
            Assert.Contains("HandleLeavingApplication event received", output.ToString());

            // A reloaded scene's controller hears each answer once: the old one unregistered.
            Assert.Equal(1, Count(Play.Lines("load GameScene;run 1"), "HandleReceivedAd event fail"));

            // Ad removal bought after loading still blocks the ad at game over.
            Play.Data.RemoveAdd = true;
            // RemoveAdd is set after the scene has loaded. The earlier 1 s plus these 14 s reach
            // the 15 s game over, and no interstitial line appears, so the flag is read at game
            // over.
            string late = Play.Lines("run 14;show");
            Assert.Contains("label HighScore:", late);
            Assert.DoesNotContain("Interstitial", late);

            // Reloading while RemoveAdd is still set shows that the flag also blocks the ad in a
            // fresh scene.
            string removed = Play.Lines("load GameScene;run 15;show");
            Assert.Contains("label HighScore:", removed);
            Assert.DoesNotContain("Interstitial", removed);
        }

        [Fact]
        public void BillingCallsReachTheActivityAndOnlyATestsOwnCallPays()
        {
            Play.Start();
            int failures = 0;
            string paid = null;
            Action onFailure = () => failures++;
            Action<string> onSuccess = code => paid = code;
            // These events are static. The finally block must therefore remove the handlers and
            // clear answerPaid, or later tests would still count into them.
            YDMM.PurchaseFailure += onFailure;
            YDMM.PurchaseSuccesse += onSuccess;
            try
            {
                StringWriter output = new StringWriter();
                Engine.Output = output;
                YDMM.Instance.Init("app", "key");
                // Each YDMM call must reach the activity with its arguments unchanged, as the
                // output lines below check.
                YDMM.Instance.Billing("300001", 2);
                YDMM.Instance.BillingCycle("300002", 3);
                YDMM.Instance.BillingNext("300003");
                YDMM.Instance.query("300004", "T9");
                YDMM.Instance.Clean();
                YDMM.Instance.Unsub("300005");
                string shown = output.ToString();
                Assert.Contains("activity: Init(app, key)", shown);
                Assert.Contains("activity: Billing(300001, 2)", shown);
                Assert.Contains("activity: BillingCycle(300002, 3)", shown);
                Assert.Contains("activity: BillingNext(300003)", shown);
                Assert.Contains("activity: query(300004, T9)", shown);
                Assert.Contains("activity: Clean()", shown);
                Assert.Contains("activity: Unsub(300005)", shown);
                // While answerPaid is false, these calls raise PurchaseFailure three times in all
                // and never raise PurchaseSuccesse.
                Assert.Equal(3, failures);
                Assert.Null(paid);
                Assert.DoesNotContain("[error]", shown);

                // With answerPaid set, Billing's own call pays and raises PurchaseSuccesse with
                // its code. The flag is cleared again right after.
                AndroidJavaObject.answerPaid = true;
                Engine.Output = new StringWriter();
                YDMM.Instance.Billing("300006", 1);
                Assert.Equal("300006", paid);
                AndroidJavaObject.answerPaid = false;

                // A pay-success message sent to the YDMM object raises PurchaseSuccesse with the
                // paycode taken from its text, and it adds no failure.
                shown = Play.Lines("send YDMM Handler_PaySucceed code:0,tradeID:1,paycode:300008");
                Assert.Equal("300008", paid);
                Assert.Contains("paycode:300008", shown);
                Assert.Equal(3, failures);
                Assert.DoesNotContain("[error]", shown);
            }
            finally
            {
                AndroidJavaObject.answerPaid = false;
                YDMM.PurchaseFailure -= onFailure;
                YDMM.PurchaseSuccesse -= onSuccess;
            }
        }

        [Fact]
        public void ShareButtonsShareTheScreenshotToTheirPlatform()
        {
            Play.Start();
            Play.Lines(ToGameOver);
            // Each button pairs with the platform at the same index.
            string[] buttons = { "Xinlang", "Tengxun", "Weixin" };
            string[] platforms = { "SinaWeibo", "TencentWeibo", "WeChatSession" };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Each tap shares exactly once, to its own platform, with the existing
                // Highestscore.png. It gets error code -1 back and shows the failure short
                // message.
                string shown = Play.Lines("tap " + buttons[i] + ";run 0.3");
                Assert.Contains("ShareSDK share to " + platforms[i] + ": \"", shown);
                Assert.Contains("Highestscore.png (exists)", shown);
                Assert.Contains("fail! error code = -1", shown);
                Assert.Contains("activity: ShortMessageDisplay(分享失败)", shown);
                Assert.Equal(1, Count(shown, "ShareSDK share to"));
                Assert.DoesNotContain("[error]", shown);
            }
        }

        [Fact]
        public void ShareAnswerShowsItsStatusOnly()
        {
            Play.Start();
            Play.Lines("load GameSceneLoading;run 1");
            StringWriter output = new StringWriter();
            Engine.Output = output;
            GameObject camera = GameObject.Find("Main Camera");
            // Statuses 1 and 3 each show their own short message.
            camera.SendMessage("ShareResultShow", "{\"status\":1}");
            camera.SendMessage("ShareResultShow", "{\"status\":3}");
            Assert.Contains("activity: ShortMessageDisplay(分享成功)", output.ToString());
            Assert.Contains("activity: ShortMessageDisplay(取消分享)", output.ToString());

            output = new StringWriter();
            Engine.Output = output;
            // Status 4, an empty answer and text that is not JSON each show no message and log no
            // error.
            camera.SendMessage("ShareResultShow", "{\"status\":4}");
            camera.SendMessage("ShareResultShow", "");
            camera.SendMessage("ShareResultShow", "not json");
            Assert.DoesNotContain("activity:", output.ToString());
            Assert.DoesNotContain("[error]", output.ToString());
        }
    }
}
