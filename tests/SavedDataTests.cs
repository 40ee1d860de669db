/*
 * Checks that saved data outlives a restart. Each test makes a data store with Play.NewData, or
 * starts on a bare Play.Start, then changes values through GameData or PlayerPrefsX. Where a
 * restart is tested, it starts again on the same store and reads the values back. GameData is
 * checked both through its properties and through the ObscuredPrefs keys beneath them.
 * PlayerPrefsX is checked through its typed setters and getters. The best-height ranking is
 * checked through the save message sent to the main camera.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Saved data: GameData's values, the array helpers and the three best heights.</summary>
    public class SavedDataTests
    {
        [Fact]
        public void GameDataKeepsItsDefaultsAndKeysAndSurvivesARestart()
        {
            // The same data string goes to both Play.Start calls, so the second session reads what
            // the first one wrote. In each session Play.Data is read only after a short run.
            string data = Play.NewData();
            Play.Start(data);
            Play.Lines("run 0.5");
            GameData d = Play.Data;
            Assert.Equal(360, d.candyNumber);
            Assert.Equal(5, d.easterEggsNumber);
            Assert.Equal("Candybag", d.leftSkillString);
            Assert.Equal(1f, d.musicSize);
            Assert.Equal(1f, d.audioSize);
            // One sum covers every level and counter. It is zero when each of them has its zero
            // default.
            Assert.Equal(0, d.candyBagLevel + d.bubbleGumLevel + d.jellyGreenLevel + d.magnetCandyLevel + d.sodaLevel
                + d.eggLevel + d.pitayaLevel + d.fruitLevel + d.ReceiveRewardsNum + d.BackgroundCirculeNum + d.GameLevel);
            Assert.Equal(0, d.highest + d.secondhigh + d.thirdhigh + d.currenthigh);
            Assert.False(d.RemoveAdd);

            d.candyNumber = 11;
            d.easterEggsNumber = 12;
            d.leftSkillString = "Soda";
            d.musicSize = 0.5f;
            d.audioSize = 0.25f;
            d.fruitLevel = 3;
            d.highest = 30;
            d.BackgroundCirculeNum = 4;
            d.RemoveAdd = true;
            // Three items are written here.
            d.TheLasttimeToReceiveRewards = new[] { "2024", "5", "6" };

            Play.Start(data);
            Play.Lines("run 0.5");
            d = Play.Data;
            Assert.Equal(11, d.candyNumber);
            Assert.Equal(12, d.easterEggsNumber);
            Assert.Equal("Soda", d.leftSkillString);
            Assert.Equal(0.5f, d.musicSize);
            Assert.Equal(0.25f, d.audioSize);
            Assert.Equal(3, d.fruitLevel);
            Assert.Equal(30, d.highest);
            Assert.True(d.RemoveAdd);
            // Four come back, the last one empty. This matches the stored text checked below,
            // which ends in a separator.
            Assert.Equal(new[] { "2024", "5", "6", "" }, d.TheLasttimeToReceiveRewards);
            // The keys are the saved data of earlier installs.
            Assert.Equal(11, ObscuredPrefs.GetInt("candyNumber", 0));
            Assert.Equal("Soda", ObscuredPrefs.GetString("leftSkillString", ""));
            // BackgroundCirculeNum is stored under the shorter key CirculeNum.
            Assert.Equal(4, ObscuredPrefs.GetInt("CirculeNum", 0));
            // highest is stored as a long and is read back with GetLong.
            Assert.Equal(30, ObscuredPrefs.GetLong("highest", 0));
            Assert.Equal("2024;5;6;", ObscuredPrefs.GetString("theLasttimeToReceiveRewards", ""));
        }

        [Fact]
        public void ArrayHelpersStoreAndReadBackEachType()
        {
            string data = Play.NewData();
            Play.Start(data);
            // Each setter returns true when it stores its value. Starting again on the same data
            // proves every value outlives the restart.
            Assert.True(PlayerPrefsX.SetVector3("v", new Vector3(1.5f, -2f, 3.25f)));
            Assert.True(PlayerPrefsX.SetBoolArray("b", true, false, true));
            Assert.True(PlayerPrefsX.SetIntArray("i", 1, -20, 300));
            Assert.True(PlayerPrefsX.SetFloatArray("f", 0.1f, -2.5f));
            // The empty middle item and the space in "a b" must both come back unchanged, so the
            // default format keeps empty items and spaces.
            Assert.True(PlayerPrefsX.SetStringArray("s", "a b", "", "c"));
            // This overload takes its own separator, ',' here. The getter must be given the same
            // character to split the value back apart.
            Assert.True(PlayerPrefsX.SetStringArray("c", ',', "x", "y"));

            Play.Start(data);
            Assert.Equal(new Vector3(1.5f, -2f, 3.25f), PlayerPrefsX.GetVector3("v"));
            Assert.Equal(new[] { true, false, true }, PlayerPrefsX.GetBoolArray("b"));
            Assert.Equal(new[] { 1, -20, 300 }, PlayerPrefsX.GetIntArray("i"));
            Assert.Equal(new[] { 0.1f, -2.5f }, PlayerPrefsX.GetFloatArray("f"));
            Assert.Equal(new[] { "a b", "", "c" }, PlayerPrefsX.GetStringArray("s"));
            Assert.Equal(new[] { "x", "y" }, PlayerPrefsX.GetStringArray("c", ','));
        }

        [Fact]
        public void EmptyArraysStoreNothingAndDefaultsApplyToMissingKeysOnly()
        {
            Play.Start();
            PlayerPrefsX.SetBoolArray("b", true);
            PlayerPrefsX.SetIntArray("i", 7);
            PlayerPrefsX.SetFloatArray("f", 7f);
            PlayerPrefsX.SetStringArray("s", "seven");
            // Called with no values, each setter returns false and leaves the earlier one-item
            // array in place, as the reads below show. A key that was never set is not created by
            // such a call either.
            Assert.False(PlayerPrefsX.SetBoolArray("b"));
            Assert.False(PlayerPrefsX.SetIntArray("i"));
            Assert.False(PlayerPrefsX.SetFloatArray("f"));
            Assert.False(PlayerPrefsX.SetStringArray("s"));
            Assert.False(PlayerPrefsX.SetIntArray("never"));
            Assert.False(PlayerPrefs.HasKey("never"));

            // The default value and length apply only to missing keys. An existing key returns its
            // single stored item even though a length of 3 is asked for.
            Assert.Equal(new[] { true }, PlayerPrefsX.GetBoolArray("b", false, 3));
            Assert.Equal(new[] { 7 }, PlayerPrefsX.GetIntArray("i", 0, 3));
            Assert.Equal(new[] { 7f }, PlayerPrefsX.GetFloatArray("f", 0f, 3));
            Assert.Equal(new[] { "seven" }, PlayerPrefsX.GetStringArray("s", "x", 3));

            // With no default length, a missing key reads as an empty array, and a missing Vector3
            // reads as Vector3.zero.
            Assert.Empty(PlayerPrefsX.GetBoolArray("none"));
            Assert.Empty(PlayerPrefsX.GetIntArray("none"));
            Assert.Empty(PlayerPrefsX.GetFloatArray("none"));
            Assert.Empty(PlayerPrefsX.GetStringArray("none"));
            Assert.Equal(Vector3.zero, PlayerPrefsX.GetVector3("none"));
            // Given a value and a length, a missing key reads as that many copies of the value,
            // for example two copies of 4.
            Assert.Equal(new[] { true, true }, PlayerPrefsX.GetBoolArray("none", true, 2));
            Assert.Equal(new[] { 4, 4 }, PlayerPrefsX.GetIntArray("none", 4, 2));
            Assert.Equal(new[] { 0.5f, 0.5f }, PlayerPrefsX.GetFloatArray("none", 0.5f, 2));
            Assert.Equal(new[] { "x", "x" }, PlayerPrefsX.GetStringArray("none", "x", 2));
        }

        [Fact]
        public void BestHeightsStayInOrderAndAnEqualOneIsNotInsertedAgain()
        {
            Play.Start();
            Play.Lines("load GameSceneLoading;run 0.6");
            GameObject camera = GameObject.Find("Main Camera");
            GameData d = Play.Data;
            // Save sets the three best heights and the GameScene's highlyNum, then sends
            // SaveCandyNumAndHighNumData to the camera. It checks that currenthigh always takes
            // the run's height, and returns the ranking as "first,second,third".
            string Save(long first, long second, long third, long height)
            {
                d.highest = first;
                d.secondhigh = second;
                d.thirdhigh = third;
                camera.GetComponent<GameScene>().highlyNum = height;
                camera.SendMessage("SaveCandyNumAndHighNumData");
                Assert.Equal(height, d.currenthigh);
                return d.highest + "," + d.secondhigh + "," + d.thirdhigh;
            }

            // Each case starts from 50,30,10. A height of 60 goes on top and pushes 50 and 30
            // down, dropping 10. A height of 40 goes second and 20 goes third. A height of 5 is
            // below all three and changes nothing.
            Assert.Equal("60,50,30", Save(50, 30, 10, 60));
            Assert.Equal("50,40,30", Save(50, 30, 10, 40));
            Assert.Equal("50,30,20", Save(50, 30, 10, 20));
            // A height equal to one already kept, 50 or 30, is not inserted again, so the ranking
            // never holds a duplicate.
            Assert.Equal("50,30,10", Save(50, 30, 10, 50));
            Assert.Equal("50,30,10", Save(50, 30, 10, 30));
            Assert.Equal("50,30,10", Save(50, 30, 10, 5));
        }
    }
}
