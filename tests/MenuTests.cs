using System;
using UnityEngine;
using WebClock;
using Xunit;

namespace Tests
{
    /// <summary>The menu's jobs: daily gift, shop, leaderboard.</summary>
    public class MenuTests
    {
        private static string WithWebClock(Func<string> play)
        {
            WebClockServer clock = WebClockServer.Start(0);
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + clock.Port);
            try
            {
                return play();
            }
            finally
            {
                Environment.SetEnvironmentVariable("http_proxy", null);
                clock.Stop();
            }
        }

        [Fact]
        public void DailyGiftOpensOnANewDayAndGrantsTheTappedGiftOnly()
        {
            string data = Play.NewData();
            string shown = WithWebClock(() => Play.Start(data, true) + Play.Lines("run 0.1;show;tap ButtonTwo;run 0.5;show"));
            Assert.Contains("sprite ButtonOne/Background: gift", shown);
            UILabel two = GameObject.Find("ButtonTwo").transform.FindChild("Label").GetComponent<UILabel>();
            UISprite twoSprite = GameObject.Find("ButtonTwo").transform.FindChild("Background").GetComponent<UISprite>();
            int gift = int.Parse(two.text);
            Assert.Equal(twoSprite.spriteName == "tang" ? 360 + gift : 360, Play.Data.candyNumber);
            Assert.Equal(twoSprite.spriteName == "fuhuo" ? 5 + gift : 5, Play.Data.easterEggsNumber);
            Assert.Contains("label CandyNumLabel: " + Play.Data.candyNumber, shown);
            Assert.DoesNotContain("ButtonOne/Label", shown);

            UISprite oneSprite = GameObject.Find("ButtonOne").transform.FindChild("Background").GetComponent<UISprite>();
            string later = Play.Lines("run 0.6;tap ButtonOne;show;tap ButtonClose;run 0.1");
            Assert.Contains("ButtonOne can't be tapped now", later);
            Assert.Contains("label ButtonOne/Label:", later);
            Assert.Equal(0.5f, oneSprite.color.r);
            Assert.Equal(1f, twoSprite.color.r);
            Assert.DoesNotContain("has no receiver", shown + later);
            Assert.Null(GameObject.Find("DailyBonus(Clone)"));

            string sameDay = WithWebClock(() => Play.Start(data, true) + Play.Lines("run 0.1;show"));
            Assert.Contains("Finish getting web time", sameDay);
            Assert.DoesNotContain("ButtonOne", sameDay);
        }
    }
}
