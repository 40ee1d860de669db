/*
 * Checks the menu: the daily gift driven by web time, the shop's upgrade and choice rules, the
 * leaderboard bridge calls, and the stored volumes. WithWebClock starts WebClockServer on a free
 * loopback port and points http_proxy at it, so the game's time request gets the machine clock in
 * Beijing time. Answering serves a single canned reply, which lets a test hand SplitString short,
 * broken or failed answers directly. Several tests reuse a data folder across two Play.Start
 * calls, so state written by the first start is what the second one reads.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using WebClock;
using Xunit;

namespace Tests
{
    /// <summary>The menu: daily gift, shop, leaderboard.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, which clock.Port reads back. The proxy variable
        /// belongs to the whole process, so finally clears it and stops the listener even when play
        /// throws.
        /// </summary>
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
            // The same folder is started again at the end of the test, so the second start sees
            // the day this first start records.
            string data = Play.NewData();
            // The network is enabled so the game asks the web clock for the time; the first show
            // is taken before ButtonTwo is tapped.
            string shown = WithWebClock(() => Play.Start(data, true) + Play.Lines("run 0.1;show;tap ButtonTwo;run 0.5;show"));
            Assert.Contains("sprite ButtonOne/Background: gift", shown);
            UILabel two = GameObject.Find("ButtonTwo").transform.FindChild("Label").GetComponent<UILabel>();
            UISprite twoSprite = GameObject.Find("ButtonTwo").transform.FindChild("Background").GetComponent<UISprite>();
            int gift = int.Parse(two.text);
            // The tapped gift's sprite decides where its label's amount goes: "tang" adds it to
            // candy and "fuhuo" adds it to eggs; otherwise the fresh-folder values of 360 candy
            // and 5 eggs stay. For example, a "tang" label of 40 gives 400 candy and 5 eggs.
            Assert.Equal(twoSprite.spriteName == "tang" ? 360 + gift : 360, Play.Data.candyNumber);
            Assert.Equal(twoSprite.spriteName == "fuhuo" ? 5 + gift : 5, Play.Data.easterEggsNumber);
            Assert.Contains("label CandyNumLabel: " + Play.Data.candyNumber, shown);
            // The untapped gifts' labels stay hidden in the first show.
            Assert.DoesNotContain("ButtonOne/Label", shown);

            UISprite oneSprite = GameObject.Find("ButtonOne").transform.FindChild("Background").GetComponent<UISprite>();
            // 0.6 s after the tap, ButtonOne refuses taps and its label is revealed. Its sprite is
            // dimmed to a red of 0.5 while the tapped one stays at 1, and Close removes the panel.
            string later = Play.Lines("run 0.6;tap ButtonOne;show;tap ButtonClose;run 0.1");
            Assert.Contains("ButtonOne can't be tapped now", later);
            Assert.Contains("label ButtonOne/Label:", later);
            Assert.Equal(0.5f, oneSprite.color.r);
            Assert.Equal(1f, twoSprite.color.r);
            Assert.DoesNotContain("has no receiver", shown + later);
            Assert.Null(GameObject.Find("DailyBonus(Clone)"));

            // Same folder, same day: web time is still fetched, but no gift panel opens.
            string sameDay = WithWebClock(() => Play.Start(data, true) + Play.Lines("run 0.1;show"));
            Assert.Contains("Finish getting web time", sameDay);
            Assert.DoesNotContain("ButtonOne", sameDay);
        }
            [Fact]
        public void GiftPanelOpensOnlyForAnotherDayMonthOrYear()
        {
            // Computed as the web clock computes it, so the stamps below hold today's date except
            // for the one part each of them changes.
            DateTime beijing = DateTime.UtcNow.AddHours(8);
            string year = beijing.Year.ToString(), month = beijing.Month.ToString(), day = beijing.Day.ToString();
            string[][] stamps =
            {
                new[] { year, month, day },
                new[] { year, month, "32" },
                new[] { year, "13", day },
                new[] { "1999", month, day },
            };
            // Only an exact match with today keeps the panel closed; a day of 32, a month of 13 or
            // the year 1999 each count as another day.
            bool[] opens = { false, true, true, true };
            for (int i = 0; i < stamps.Length; i++)
            {
                string data = Play.NewData();
                // The first, offline start only gives access to GameData so a stamp can be set on
                // this folder before the networked start reads it.
                Play.Start(data);
                Play.Data.TheLasttimeToReceiveRewards = new[] { stamps[i][0], stamps[i][1], stamps[i][2], string.Empty };
                string shown = WithWebClock(() => Play.Start(data, true) + Play.Lines("run 0.1;show"));
                Assert.Equal(opens[i], shown.Contains("sprite ButtonOne/Background: gift"));
                // Whatever the old stamp was, the stored day becomes today's day after the check.
                Assert.Equal(day, Play.Data.TheLasttimeToReceiveRewards[2]);
            }
        }

        [Fact]
        public void NoGiftWithoutNetworkOrWithAShortEmptyOrFailedAnswer()
        {
            // Play.Start asks for no network by default, so even with the clock running no web
            // time is fetched and no gift appears.
            string offline = WithWebClock(() => Play.Start() + Play.Lines("run 0.1;show"));
            Assert.DoesNotContain("Finish getting web time", offline);
            Assert.DoesNotContain("ButtonOne", offline);

            Play.Start();
            AccessNetworkTime gift = Play.Find<AccessNetworkTime>("Camera");
            // Each answer is one the parser must reject: too few fields, an HTML error page, an
            // empty body, and null, which gives a closed port and so a failed request.
            foreach (string answer in new[] { "nyear=2026;nmonth=12", "<html>Server Error;try again;later</html>", string.Empty, null })
            {
                gift.SplitString(new WWW(Answering(answer)));
                Play.Lines("run 0.1");
                Assert.Null(GameObject.Find("DailyBonus(Clone)"));
            }
            // A complete answer in the web clock's format does open the panel, and no frame is run
            // before the check, so the panel comes from the SplitString call itself.
            gift.SplitString(new WWW(Answering("nyear=2026;\r\nnmonth=1;\r\nnday=1;\r\n")));
            Assert.NotNull(GameObject.Find("DailyBonus(Clone)"));
        }

        // A loopback server that gives one answer, or a closed port when the answer is null.
        private static string Answering(string body)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            // The listener starts before the URL is returned, so a client that connects before
            // AcceptTcpClient runs waits in the backlog instead of being refused.
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            if (body == null)
            {
                // Stopping at once leaves the port closed, so a request to the returned URL fails
                // to connect.
                listener.Stop();
                return "http://127.0.0.1:" + port + "/";
            }
            Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    // The request is read once and ignored; any request path gets the same reply.
                    stream.Read(new byte[4096], 0, 4096);
                    byte[] bytes = Encoding.ASCII.GetBytes(body);
                    // Content-Length counts the ASCII bytes of the body, and Connection: close
                    // ends the reply when the client is disposed.
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
                // Only one connection is served; a second request to this URL is refused.
                listener.Stop();
            });
            return "http://127.0.0.1:" + port + "/";
        }

        [Fact]
        public void ShopUpgradeTakesThePriceAndChoiceGoesToTheGame()
        {
            Play.Start();
            // With 1000 candy, the first fruit level costs 400, so 600 is left and the price label
            // moves on to the next level's 700.
            Play.Data.candyNumber = 1000;
            // Soda is chosen first; tapping Fruit afterwards leaves Soda as the chosen skill and
            // prints the one-shot message.
            string shown = Play.Lines("load MenuSceneLoading;tap FruitUpgrade;tap SodaChoise;tap FruitChoise;show");
            Assert.Contains("label FruitPrice: 700", shown);
            Assert.Contains("sprite FruitLevel1: level", shown);
            Assert.Contains("label CandyNumLabel: 600", shown);
            Assert.Contains("label EggNumLabel: 5", shown);
            Assert.Contains("sprite SodaChoiseSprite: choised", shown);
            Assert.Contains("sprite CandybagChoiseSprite: choise", shown);
            Assert.Contains("sprite FruitChoiseSprite: choise", shown);
            Assert.Contains("last one-shot button", shown);
            Assert.DoesNotContain("[error]", shown);
            Assert.Equal(600, Play.Data.candyNumber);
            Assert.Equal(1, Play.Data.fruitLevel);
            Assert.Equal("Soda", Play.Data.leftSkillString);

            Play.Lines("load GameSceneLoading;run 1");
            Transform left = GameObject.Find("LeftSkill_1").transform;
            // The choice carries into the game: the last child under LeftSkill_1 is tagged Soda.
            Assert.Equal("Soda", left.GetChild(left.childCount - 1).tag);
        }

        [Fact]
        public void ShopPricesFollowTheTableUpToLevelFiveAndNeedEnoughCandy()
        {
            string[] skills = { "Candybag", "BubbleGum", "JellyGreen", "MagnetCandy", "Soda", "Egg", "Pitaya", "Fruit" };
            // Each row gives one skill's prices for levels one to five. All eight rows together
            // cost 77000, so the starting 100000 candy covers every upgrade and leaves 23000.
            int[][] prices =
            {
                new[] { 600, 1000, 1700, 2800, 4400 },
                new[] { 500, 900, 1500, 2500, 4000 },
                new[] { 600, 1000, 1700, 2800, 4400 },
                new[] { 500, 900, 1500, 2500, 4000 },
                new[] { 600, 1000, 1700, 2800, 4400 },
                new[] { 500, 900, 1500, 2500, 4000 },
                new[] { 500, 900, 1500, 2500, 4000 },
                new[] { 400, 700, 1200, 2100, 3500 },
            };
            string data = Play.NewData();
            Play.Start(data);
            Play.Data.candyNumber = 100000;
            Play.Lines("load MenuSceneLoading");
            int candy = 100000;
            for (int i = 0; i < skills.Length; i++)
            {
                UILabel price = Play.Find<UILabel>(skills[i] + "Price");
                for (int level = 0; level < 5; level++)
                {
                    Assert.Equal(prices[i][level].ToString(), price.text);
                    Play.Lines("tap " + skills[i] + "Upgrade");
                    candy -= prices[i][level];
                    Assert.Equal(candy, Play.Data.candyNumber);
                    Assert.True(Play.Find<UISprite>(skills[i] + "Level" + (level + 1)).enabled);
                }
                // After level five the price label shows 0, the button background changes, and a
                // further tap takes no candy.
                Assert.Equal("0", price.text);
                Assert.Equal("buyskilled", Play.Find<UISprite>(skills[i] + "UpgradeBackground").spriteName);
                Play.Lines("tap " + skills[i] + "Upgrade");
                Assert.Equal(candy, Play.Data.candyNumber);
            }
            Assert.Equal(new[] { 5, 5, 5, 5, 5, 5, 5, 5 }, new[] { Play.Data.candyBagLevel, Play.Data.bubbleGumLevel, Play.Data.jellyGreenLevel,
                Play.Data.magnetCandyLevel, Play.Data.sodaLevel, Play.Data.eggLevel, Play.Data.pitayaLevel, Play.Data.fruitLevel });

            // Restarting on the same folder keeps the maxed Soda button, so the levels were saved.
            Play.Start(data);
            Play.Lines("run 0.1");
            Assert.Equal("buyskilled", Play.Find<UISprite>("SodaUpgradeBackground").spriteName);
            Play.Data.fruitLevel = 2;
            // Level 2 makes the next fruit price 1200, so 1199 candy is one short: the tap is
            // refused, level 3 does not light, and the candy is untouched.
            Play.Data.candyNumber = 1199;
            string poor = Play.Lines("load MenuSceneLoading;tap FruitUpgrade;show");
            Assert.Contains("label FruitPrice: 1200", poor);
            Assert.Contains("sprite FruitLevel2: level", poor);
            Assert.DoesNotContain("FruitLevel3", poor);
            Assert.Equal(1199, Play.Data.candyNumber);
        }

        [Fact]
        public void LeaderboardShowsTheThreeBestHeightsAndTalksToTheBridge()
        {
            Play.Start();
            Play.Data.highest = 300;
            Play.Data.secondhigh = 200;
            Play.Data.thirdhigh = 100;
            // UploadScore passes the highest of the three heights to the bridge, and
            // ShowLeaderboard makes its own bridge call.
            string shown = Play.Lines("load MenuSceneLoading;show;tap UploadScore;tap ShowLeaderboard");
            Assert.Contains("label FirstHeight: 300", shown);
            Assert.Contains("label SecondHeight: 200", shown);
            Assert.Contains("label ThirdHeight: 100", shown);
            Assert.Contains("activity: UpdateLeaderboard(300)", shown);
            Assert.Contains("activity: ShowLeaderboard()", shown);
        }

        [Fact]
        public void SoundFollowsTheStoredVolumesInBothScenes()
        {
            Play.Start();
            Play.Data.musicSize = 0.5f;
            Play.Data.audioSize = 0.4f;
            // Music plays at the stored musicSize. The camera source plays at 0.28 and the game's
            // AudioSource at 0.08, that is 0.7 and 0.2 of the stored audioSize of 0.4.
            string menu = Play.Lines("load MenuSceneLoading;run 0.5;show");
            Assert.Contains("audio BackGroundMusic: clip background_music, volume 0.5, playing", menu);
            Assert.Contains("audio Camera: clip none, volume 0.28", menu);
            string game = Play.Lines("load GameSceneLoading;run 1;show");
            Assert.Contains("audio BackGroundMusic: clip background_music, volume 0.5, playing", game);
            Assert.Contains("audio Camera: clip none, volume 0.28", game);
            Assert.Contains("audio AudioSource: clip none, volume 0.08", game);
        }
    }
}
