/*
 * Plays the game scene with skills and pick-ups, checking the skill bars, the current skill with
 * its priority, and each pick-up's effect on the player. StartPlaying must run first in every
 * test, because it fills the player, skills and scene fields that the helpers use. Meet drops a
 * prefab onto the player, SkillBarSorting puts a skill straight into a right bar, and taps on the
 * bar objects fire skills. A bar has one child when empty and holds its skill as a second child
 * when filled, so a childCount of 2 means full.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Pick-ups and skills: the skill bars, the buttons, the priority rules and the left skill's cooldown.</summary>
    public class SkillTests
    {
        /// <summary>
        /// These fields are null until StartPlaying sets them.
        /// </summary>
        private Transform player;
        private ControllerSkills skills;
        private GameScene scene;

        // Opens the game scene and plays past the start boost, when the skill buttons can be tapped.
        private string StartPlaying()
        {
            // A run of 5.7 s passes the start boost. Priority -5 is the value for no skill in
            // effect, as the later waits for -5 show.
            string shown = RunTests.StartRun() + Play.Lines("run 5.7");
            player = GameObject.Find("Player").transform;
            skills = player.GetComponent<ControllerSkills>();
            scene = Play.Find<GameScene>("Main Camera");
            Assert.Equal(-5, skills.currentBuffePriority);
            return shown;
        }

        // Puts a pick-up in the player's way, as level design would, and plays the frame that meets it.
        private string Meet(string asset)
        {
            // Spawning at the player's position makes the pick-up overlap it at once, so a single
            // 0.02 s frame is enough to meet it.
            Object.Instantiate(Resources.Load(asset), player.position, Quaternion.identity);
            return Play.Lines("run 0.02");
        }

        // Plays until done, bouncing the player back up whenever it falls, as platforms would.
        private string RunBouncing(System.Func<bool> done)
        {
            Player body = player.GetComponent<Player>();
            return RunTests.RunUntil(() =>
            {
                // A negative jumpSpeed means the player is falling. Setting it back to 27 keeps
                // the player aloft for a wait of any length.
                if (body.jumpSpeed < 0)
                    body.JumpSpeed(27);
                return done();
            });
        }

        private static Transform Bar(string name)
        {
            return GameObject.Find(name).transform;
        }

        [Fact]
        public void PickedUpPowerUpFillsARightBarAndTappedSkillsFire()
        {
            string shown = StartPlaying();
            // The left bar starts with Candybag, the saved default of leftSkillString.
            Assert.Equal("Candybag", Bar("LeftSkill_1").GetChild(1).tag);
            // A Soda that is met goes into the first right bar and leaves the second one empty.
            shown += Meet("Props/Soda");
            Assert.Equal(2, Bar("RightSkill_1").childCount);
            Assert.Equal("Soda", Bar("RightSkill_1").GetChild(1).tag);
            Assert.Equal(1, Bar("RightSkill_2").childCount);

            // Tapping fires the skill and empties its bar. Soda runs at priority 5.
            shown += Play.Lines("tap RightSkill_1;run 0.02");
            Assert.Equal("Soda", skills.currentskillname);
            Assert.Equal(5, skills.currentBuffePriority);
            Assert.Equal(1, Bar("RightSkill_1").childCount);

            // A dash taken in the last half second of another is not ended by the old one's end.
            UISprite mask = Play.Find<UISprite>("SkillMask");
            // A run of 2.2 s falls within the last half second of the Soda dash. The Candybag tap
            // then takes over, while the left bar keeps its skill and the cooldown mask is full.
            shown += Play.Lines("run 2.2;tap LeftSkill_1;run 0.02");
            Assert.Equal("Candybag", skills.currentskillname);
            Assert.Equal(2, Bar("LeftSkill_1").childCount);
            Assert.Equal(1f, mask.fillAmount);
            // Eating a candy does not drain the mask while the left skill is in effect. When the
            // old Soda ends 0.5 s later, Candybag is still the current skill.
            skills.eatCandySum++;
            shown += Play.Lines("run 0.5");
            Assert.Equal(1f, mask.fillAmount);
            Assert.Equal("Candybag", skills.currentskillname);
            scene.SkillBarSorting("Soda");
            // A Soda taken near the end of Candybag is kept in the same way.
            shown += Play.Lines("run 2.2;tap RightSkill_1;run 0.5");
            Assert.Equal("Soda", skills.currentskillname);
            Assert.Equal(5, skills.currentBuffePriority);
            // Once the dash ends, each candy eaten takes 0.005 off the mask. The left bar stays
            // untappable while the mask is above zero.
            shown += RunTests.RunUntil(() => skills.currentBuffePriority != 5);
            float full = mask.fillAmount;
            skills.eatCandySum++;
            shown += Play.Lines("run 0.02");
            Assert.Equal(full - 0.005f, mask.fillAmount, 4);
            Assert.False(Bar("LeftSkill_1").collider.enabled);
            // From 0.012, four candies at 0.005 each would take the mask below zero. It ends at
            // exactly 0, and the left bar's collider is enabled again.
            mask.fillAmount = 0.012f;
            for (int i = 0; i < 4; i++)
            {
                skills.eatCandySum++;
                shown += Play.Lines("run 0.02");
            }
            Assert.Equal(0f, mask.fillAmount);
            Assert.True(Bar("LeftSkill_1").collider.enabled);
            Assert.DoesNotContain("[error]", shown);
        }

        [Fact]
        public void ADashRefusesItemsAndObstacles()
        {
            string shown = StartPlaying();
            scene.SkillBarSorting("MagnetCandy");
            // While Candybag is dashing, the MagnetCandy tap is refused: Candybag stays current
            // and the right bar keeps its skill.
            shown += Play.Lines("tap LeftSkill_1;run 0.02;tap RightSkill_1;run 0.02");
            Assert.Equal("Candybag", skills.currentskillname);
            Assert.Equal(2, Bar("RightSkill_1").childCount);
            // During the dash, both an obstacle and an item are removed on contact with no effect.
            // The priority stays 5, the scale stays one, and no slow child is attached.
            shown += Meet("Obstacles/Snickers") + Meet("Props/cherry");
            Assert.Null(GameObject.Find("Snickers(Clone)"));
            Assert.Null(GameObject.Find("cherry(Clone)"));
            Assert.Equal("Candybag", skills.currentskillname);
            Assert.Equal(5, skills.currentBuffePriority);
            Assert.Equal(Vector3.one, player.localScale);
            Assert.Null(GameObject.Find("Snickers_slow(Clone)"));
            Assert.DoesNotContain("[error]", shown);
        }

        [Fact]
        public void AnItemReplacesAnItemAndAnObstacleIsRefusedUnderOneButTheShield()
        {
            string shown = StartPlaying();
            scene.SkillBarSorting("MagnetCandy");
            scene.SkillBarSorting("BubbleGum");
            // MagnetCandy and BubbleGum are both items of priority 2, and the later item replaces
            // the current one.
            shown += Play.Lines("tap RightSkill_1;run 0.02");
            Assert.Equal("MagnetCandy", skills.currentskillname);
            Assert.Equal(2, skills.currentBuffePriority);
            shown += Play.Lines("tap RightSkill_2;run 0.02");
            Assert.Equal("BubbleGum", skills.currentskillname);
            Assert.Equal(2, skills.currentBuffePriority);
            Assert.NotNull(GameObject.Find("BubbleGumBlow(Clone)"));
            // An obstacle met under an item is removed and changes nothing, so BubbleGum and its
            // blow effect stay.
            shown += Meet("Obstacles/Snickers");
            Assert.Null(GameObject.Find("Snickers(Clone)"));
            Assert.Equal("BubbleGum", skills.currentskillname);
            Assert.NotNull(GameObject.Find("BubbleGumBlow(Clone)"));
            Assert.Null(GameObject.Find("Snickers_slow(Clone)"));

            // Under the shield an obstacle is taken.
            scene.SkillBarSorting("JellyGreen");
            // After 0.6 s the JellyGreen tap has made SafetyCushion current, as the last test
            // shows. Snickers then becomes current and attaches its slow effect as a child of the
            // player.
            shown += Play.Lines("tap RightSkill_1;run 0.6") + Meet("Obstacles/Snickers");
            Assert.Equal("Snickers", skills.currentskillname);
            Assert.NotNull(player.FindChild("Snickers_slow(Clone)"));
            Assert.DoesNotContain("[error]", shown);
        }

        [Fact]
        public void RightBarsFillInOrderAndAFullPairTakesNoMore()
        {
            string shown = StartPlaying();
            // SkillBarSorting fills RightSkill_1 first and then RightSkill_2. With both full, a
            // third skill is dropped and no clone of it is made.
            scene.SkillBarSorting("Soda");
            scene.SkillBarSorting("BubbleGum");
            Assert.Equal("Soda", Bar("RightSkill_1").GetChild(1).tag);
            Assert.Equal("BubbleGum", Bar("RightSkill_2").GetChild(1).tag);
            scene.SkillBarSorting("MagnetCandy");
            Assert.Equal(2, Bar("RightSkill_1").childCount);
            Assert.Equal(2, Bar("RightSkill_2").childCount);
            Assert.Null(GameObject.Find("MagnetCandy(Clone)"));

            // The second tap, on a bar that is now empty, leaves Soda current. The next skill then
            // goes into the freed first bar, while the second bar keeps its own skill.
            shown += Play.Lines("tap RightSkill_1;run 0.02;tap RightSkill_1;run 0.02");
            Assert.Equal("Soda", skills.currentskillname);
            Assert.Equal(1, Bar("RightSkill_1").childCount);
            scene.SkillBarSorting("JellyGreen");
            Assert.Equal("JellyGreen", Bar("RightSkill_1").GetChild(1).tag);
            Assert.Equal(2, Bar("RightSkill_2").childCount);
            Assert.DoesNotContain("[error]", shown);
        }
            [Fact]
        public void EachPowerUpObstacleAndPadHasItsEffect()
        {
            string shown = StartPlaying();
            Player body = player.GetComponent<Player>();
            scene.SkillBarSorting("MagnetCandy");
            shown += Play.Lines("tap RightSkill_1;run 0.02");
            // Speeds of 0, 0 hold the player still, so only the magnet can reach the candy 4 units
            // away. Speeds of 27, 36 then let the player move again.
            skills.PlayerMoveController(0, 0);
            GameObject candy = (GameObject)Object.Instantiate(Resources.Load("CircularMoonCandy/CircularCandy_1"), player.position + new Vector3(4, 0, 0), Quaternion.identity);
            shown += Play.Lines("run 0.3");
            Assert.False(candy.activeSelf);
            skills.PlayerMoveController(27, 36);

            scene.SkillBarSorting("JellyGreen");
            shown += Play.Lines("tap RightSkill_1;run 0.6");
            // The JellyGreen tap shows up as SafetyCushion, with its cushion sprite enabled.
            Assert.Equal("SafetyCushion", skills.currentskillname);
            Assert.True(GameObject.FindWithTag("SafetyCushion").GetComponent<tk2dSprite>().enabled);

            int eaten = skills.eatCandySum;
            // A cherry makes Fruit current, scales the player to 1.4 and adds 10 candies. A
            // "minit"-tagged collider at the player adds 50 more, for 60 in all.
            shown += Meet("Props/cherry");
            Assert.Equal("Fruit", skills.currentskillname);
            Assert.Equal(1.4f, player.localScale.x, 3);
            Assert.Equal(eaten + 10, skills.eatCandySum);
            GameObject mint = new GameObject("mint");
            mint.tag = "minit";
            mint.AddComponent<Collider>();
            mint.transform.position = player.position;
            shown += Play.Lines("run 0.02");
            Assert.Equal(eaten + 60, skills.eatCandySum);

            // The shield's end leaves the item that came after it.
            shown += RunBouncing(() => GameObject.FindWithTag("SafetyCushion") == null);
            Assert.Equal("Fruit", skills.currentskillname);
            // The test waits for Fruit to end as well, back at priority -5, so that each obstacle
            // below is taken.
            shown += RunBouncing(() => skills.currentBuffePriority == -5);
            shown += Meet("Obstacles/Snickers");
            Assert.NotNull(player.FindChild("Snickers_slow(Clone)"));
            // Ice becomes current, tints the head to a red of 0.66 and removes the Snickers slow
            // child.
            shown += Meet("Obstacles/Ice");
            Assert.Equal("Ice", skills.currentskillname);
            Assert.Equal(0.66f, body.headSprite.color.r, 3);
            Assert.Null(player.FindChild("Snickers_slow(Clone)"));
            // Mushroom_poi shrinks the player to 0.5, and Mushroom_rev sets reverseVelocity to -1.
            shown += Meet("Obstacles/Mushroom_poi");
            Assert.Equal(0.5f, player.localScale.x, 3);
            shown += Meet("Obstacles/Mushroom_rev");
            Assert.Equal(-1f, body.reverseVelocity);
            // Thorn and zhangai_cloud each drive jumpSpeed to -20 or below within 0.2 s.
            // JumpSpeed(30) between them restores upward speed, so the second drop is caused by
            // the cloud alone.
            shown += Meet("Obstacles/Thorn") + Play.Lines("run 0.2");
            Assert.True(body.jumpSpeed <= -20);
            body.JumpSpeed(30);
            shown += Meet("Obstacles/zhangai_cloud") + Play.Lines("run 0.2");
            Assert.True(body.jumpSpeed <= -20);

            // Each pad is parented under the SpwanPlatform object and met while falling at -5.
            // Every pad sets jumpSpeed to about 22. Only the blue one squashes its sprite to 0.6
            // in y, and only the red one spawns JumpRedParticle.
            foreach (string pad in new[] { "JumpPlatformYellow", "JumpPlatformBlue", "JumpPlatformRed" })
            {
                body.JumpSpeed(-5);
                GameObject padObject = (GameObject)Object.Instantiate(Resources.Load("CircularMoonCandy/" + pad), player.position, Quaternion.identity);
                padObject.transform.parent = GameObject.FindWithTag("SpwanPlatform").transform;
                shown += Play.Lines("run 0.02");
                Assert.Equal(22f, body.jumpSpeed, 1);
                Assert.Equal(pad == "JumpPlatformBlue" ? 0.6f : 1f, padObject.GetComponent<tk2dSprite>().scale.y);
                Assert.Equal(pad == "JumpPlatformRed", GameObject.Find("JumpRedParticle(Clone)") != null);
                // Destroying the pad stops it from being met again on the next pass of the loop.
                Object.Destroy(padObject);
            }
            Assert.DoesNotContain("[error]", shown);
        }
    }
}
