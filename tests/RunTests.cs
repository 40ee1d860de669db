/*
 * Plays whole runs through the host and checks the spawner's and background's rules by calling
 * their private members through reflection, using Call and Field. StartRun gives every test a
 * fresh host and an open game scene. RunUntil and Wraps then advance time in small steps until a
 * condition holds, with a bound, so a run that never gets there fails rather than hanging. Between
 * steps, tests set public game fields such as highlyNum, jumpSpeed, eatCandySum or the egg count,
 * to push the game straight into the case under test.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The run: a run, revive and game over, the tilt cheat; the spawner's and background's rules.</summary>
    public class RunTests
    {
        /// <summary>
        /// Only non-public instance members match, so a public or static name gives null from
        /// GetMethod or GetField and the following Invoke or GetValue throws.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        // Plays tenths of a second until the condition holds (at most 30 s); returns what was printed.
        internal static string RunUntil(Func<bool> done)
        {
            string shown = string.Empty;
            // At most 300 steps of 0.1 s makes the 30 s bound. The condition is checked before
            // each step, so one that already holds plays nothing.
            for (int i = 0; i < 300 && !done(); i++)
                shown += Play.Lines("run 0.1");
            Assert.True(done());
            return shown;
        }

        // Starts the host and opens the game scene, half a second before the countdown's first second ends.
        internal static string StartRun(params string[] options)
        {
            Play.Start(null, false, options);
            return Play.Lines("load GameSceneLoading;run 0.6");
        }

        private static object Call(object target, string method, params object[] args)
        {
            // Lookup goes by name alone, so an overloaded private method name would make GetMethod
            // throw AmbiguousMatchException.
            return target.GetType().GetMethod(method, Private).Invoke(target, args);
        }

        private static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Private).GetValue(target);
        }

        [Fact]
        public void ARunGoesReadyGoBoostsClimbsSteersAndEndsBelowTheCamera()
        {
            // StartRun's 0.6 s plus 1.4 s puts the run 2 s after loading, when the Ready sprite is
            // up; a second later Go has replaced it.
            string shown = StartRun() + Play.Lines("run 1.4");
            Assert.NotNull(GameObject.Find("ReadySprite(Clone)"));
            shown += Play.Lines("run 1");
            Assert.NotNull(GameObject.Find("GoSprite(Clone)"));
            Assert.Null(GameObject.Find("ReadySprite(Clone)"));
            Player player = Play.Find<Player>("Player");
            // The player still stands at its starting height of -2 before the boost.
            Assert.Equal(-2f, player.transform.position.y);

            shown += Play.Lines("run 1;hold D 0.1");
            // Once the boost has ended the jump speed is 50, and steering with D or A moves the
            // player past x 2 or x -2 within a fraction of a second.
            Assert.Equal(50f, player.jumpSpeed);
            Assert.True(player.transform.position.x > 2);
            shown += Play.Lines("hold A 0.2");
            Assert.True(player.transform.position.x < -2);
            shown += Play.Lines("hold D 1");
            // Steering right for a whole second never takes x past 4.46 on either side, because
            // the player comes round the screen edge.
            Assert.InRange(player.transform.position.x, -4.46f, 4.46f);

            shown += Play.Lines("run 1;show");
            Transform cam = GameObject.Find("Main Camera").transform;
            GameScene scene = cam.GetComponent<GameScene>();
            // The camera follows the climb, keeping the player between 0 and 5 above it.
            Assert.InRange(player.transform.position.y - cam.position.y, 0f, 5f);
            Assert.True(scene.highlyNum > 50);
            // Measured from where the player started, 2 below the camera.
            Assert.Equal((long)((scene.playerHighestPos.y + 2) * 0.5f), scene.highlyNum);
            Assert.Contains("label HeightLabel: " + scene.highlyNum, shown);
            // The background has scrolled a tile away and given it another texture.
            Assert.NotEqual(0, Play.Data.BackgroundCirculeNum);
            ArrayList chunks = Play.Find<SpawnPlatform>("SpwanPlatform").platformArrayList;
            // Spawning keeps ahead of the camera: at least one spawned chunk's top marker lies
            // more than 3.5 above it.
            Assert.Contains(chunks.Cast<GameObject>(), c => c.name.EndsWith("(Clone)") && c.transform.FindChild("TheHighestPosition").position.y > cam.position.y + 3.5f);

            // An obstacle far above shows its warning at the top in its column until it comes near.
            GameObject obstacle = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Obstacles/Ice"), cam.position + new Vector3(2.01f, 30, 10), Quaternion.identity);
            Transform top = GameObject.Find("CameraTopParent").transform;
            // A warning counts as shown when any child of the top marker sits at local x 2.01,
            // within 1e-3.
            Func<bool> warned = () => Enumerable.Range(0, top.childCount).Any(i => Mathf.Abs(top.GetChild(i).localPosition.x - 2.01f) < 1e-3f);
            shown += Play.Lines("run 0.05");
            Assert.True(warned());
            // Once the obstacle is only 4 above the top marker, its warning must be gone after the
            // next frame.
            obstacle.transform.position = top.position + new Vector3(2.01f, 4, 0);
            shown += Play.Lines("run 0.05");
            Assert.False(warned());

            shown += RunUntil(() => GameObject.Find("ResurrectionPanel") != null) + Play.Lines("show");
            Assert.True(player.isdead);
            Assert.True(player.transform.position.y < GameObject.Find("CameraBottom").transform.position.y);
            // Dying shows the revive panel, whose first revive is priced at One egg.
            Assert.Contains("sprite ResetEggs: One", shown);
            Assert.DoesNotContain("[error]", shown);
        }

        [Fact]
        public void CandyLabelCountsCandyEatenInThrees()
        {
            StartRun();
            ControllerSkills skills = Play.Find<ControllerSkills>("Player");
            UILabel label = Play.Find<UILabel>("CandyLabel");
            // The label shows eatCandySum divided by 3, rounded down: 2 gives 0, 3 and 5 give 1,
            // and 6 gives 2.
            skills.eatCandySum = 2;
            Play.Lines("run 0.1");
            Assert.Equal("0", label.text);
            skills.eatCandySum = 3;
            Play.Lines("run 0.1");
            Assert.Equal("1", label.text);
            skills.eatCandySum = 5;
            Play.Lines("run 0.1");
            Assert.Equal("1", label.text);
            skills.eatCandySum = 6;
            Play.Lines("run 0.1");
            Assert.Equal("2", label.text);
        }

        [Fact]
        public void ReviveCostsOneEggThenTwoAndTheThirdDeathEndsTheGame()
        {
            string shown = StartRun();
            Player player = Play.Find<Player>("Player");
            GameScene scene = Play.Find<GameScene>("Main Camera");
            shown += RunUntil(() => player.isdead) + Play.Lines("show;tap ResurrectionButton");
            Assert.Contains("sprite ResetEggs: One", shown);
            // A fresh folder holds 5 eggs, so the first revive, at one egg, leaves 4.
            Assert.Equal(4, Play.Data.easterEggsNumber);
            Assert.False(player.isdead);
            // The revived player is put back at the highest point it reached.
            Assert.Equal(scene.playerHighestPos.y, player.transform.position.y);
            Assert.Null(GameObject.Find("ResurrectionPanel"));

            shown += RunUntil(() => player.isdead) + Play.Lines("show;tap ResurrectionButton");
            Assert.Contains("sprite ResetEggs: Two", shown);
            // The second revive costs two eggs, so 4 drops to 2.
            Assert.Equal(2, Play.Data.easterEggsNumber);
            Assert.False(player.isdead);

            // A third death skips the revive panel and goes straight to the game-over screen.
            shown += RunUntil(() => player.isdead) + Play.Lines("run 0.1;show");
            Assert.Null(GameObject.Find("ResurrectionPanel"));
            Assert.NotNull(GameObject.Find("GameEnd"));
            string height = Play.Find<UILabel>("HeightLabel").text, candy = Play.Find<UILabel>("CandyLabel").text;
            Assert.Contains("label HighScore: " + height, shown);
            Assert.Contains("label CandyNum: " + candy, shown);
            int candyBefore = Play.Data.candyNumber;
            shown += Play.Lines("tap RestartButton;run 0.1");
            Assert.Equal(long.Parse(height), Play.Data.highest);
            // Restarting adds the run's candy label to the stored candy and saves the height label
            // as the highest score.
            Assert.Equal(candyBefore + int.Parse(candy), Play.Data.candyNumber);
            Assert.NotNull(GameObject.Find("Player"));
            Assert.DoesNotContain("[error]", shown);
        }

        [Fact]
        public void TooFewEggsLeaveTheRevivePanelUntilGameOverAndMenuSavesTheHeight()
        {
            Play.Start();
            // Two eggs cover the first revive at one egg, but leave only one egg for the second
            // revive, which costs two.
            Play.Data.easterEggsNumber = 2;
            string shown = Play.Lines("load GameSceneLoading;run 0.6");
            Player player = Play.Find<Player>("Player");
            shown += RunUntil(() => player.isdead) + Play.Lines("tap ResurrectionButton");
            // The second tap is refused, so after 4.5 s the player is still dead and the panel is
            // still showing.
            shown += RunUntil(() => player.isdead) + Play.Lines("tap ResurrectionButton;run 4.5");
            Assert.Equal(1, Play.Data.easterEggsNumber);
            Assert.True(player.isdead);
            Assert.NotNull(GameObject.Find("ResurrectionPanel"));
            Assert.Null(GameObject.Find("GameEnd"));
            // 0.6 s more ends the panel's time and brings up the game-over screen.
            shown += Play.Lines("run 0.6");
            Assert.Null(GameObject.Find("ResurrectionPanel"));
            Assert.NotNull(GameObject.Find("GameEnd"));
            long height = Play.Find<GameScene>("Main Camera").highlyNum;
            // Leaving through the menu button also saves the run's height as the highest score.
            shown += Play.Lines("tap MenuButton;run 0.1");
            Assert.NotNull(GameObject.Find("UploadScore"));
            Assert.Equal(height, Play.Data.highest);
            Assert.DoesNotContain("[error]", shown);
        }

        // Plays frames until the player has wrapped round the screen edge that many times.
        private static string Wraps(Transform player, int count)
        {
            string shown = string.Empty;
            for (int frames = 0; count > 0; frames++)
            {
                // 600 frames of 0.02 s give at most 12 s to reach the wanted count.
                Assert.True(frames < 600, "too few wraps");
                float x = player.position.x;
                shown += Play.Lines("run 0.02");
                // Ordinary steering moves far less than 4 in one 0.02 s frame, so a jump larger
                // than that is counted as a wrap round the edge.
                if (Mathf.Abs(player.position.x - x) > 4)
                    count--;
            }
            return shown;
        }

        [Fact]
        public void MoreThanTenHardTiltWrapsInARowStopNewChunks()
        {
            // The --android option passes through to the host, whose tilt command then steers the
            // player.
            string shown = StartRun("--android");
            Transform player = GameObject.Find("Player").transform;
            SpawnPlatform spawn = Play.Find<SpawnPlatform>("SpwanPlatform");
            // The gentler tilt of 0.7 for one wrap breaks the run of hard tilts, so the two hard
            // wraps before it do not count towards the streak.
            shown += Play.Lines("tilt 0.9") + Wraps(player, 2) + Play.Lines("tilt 0.7") + Wraps(player, 1);
            shown += Play.Lines("tilt 0.9") + Wraps(player, 10);
            // Ten hard wraps in a row are not yet enough; the eleventh one sets the private stop
            // flag.
            Assert.False(Field<bool>(spawn, "stopSpawnPlatform"));
            shown += Wraps(player, 1);
            Assert.True(Field<bool>(spawn, "stopSpawnPlatform"));
            GameObject last = (GameObject)spawn.platformArrayList[spawn.platformArrayList.Count - 1];
            Transform lastTop = last.transform.FindChild("TheHighestPosition");
            // Waits until the last chunk's top, raised by one section height, is below the camera
            // top; by then another chunk would be due, yet the last chunk has not changed.
            shown += RunUntil(() => lastTop.position.y + spawn.platformSections_Y < spawn.cameraTop.position.y) + Play.Lines("run 0.1");
            Assert.Same(last, spawn.platformArrayList[spawn.platformArrayList.Count - 1]);
            Assert.DoesNotContain("[error]", shown);
        }

        [Fact]
        public void EggChunkComesOnlyWithinThirtyOfItsHeightAndInOrder()
        {
            StartRun();
            SpawnPlatform spawn = Play.Find<SpawnPlatform>("SpwanPlatform");
            GameScene scene = Play.Find<GameScene>("Main Camera");
            int high1 = Field<int>(spawn, "high1"), high2 = Field<int>(spawn, "high2");
            // Each of these heights lies outside every egg window at this point. high2 itself is
            // included because the first egg chunk has not been placed yet, so the second one
            // cannot come before it.
            foreach (long outside in new long[] { high2, high1 - 31, high1 + 31 })
            {
                scene.highlyNum = outside;
                Assert.True((bool)Call(spawn, "FuHuoEggInstantiatePlatform"));
            }
            Assert.Null(GameObject.Find("SpacePlatformEgg(Clone)"));
            scene.highlyNum = high1 - 30;
            // 30 below high1 is still inside the window, so the egg chunk is placed and the call
            // returns false.
            Assert.False((bool)Call(spawn, "FuHuoEggInstantiatePlatform"));
            scene.highlyNum = high2 + 31;
            // Once the first egg chunk is placed, the window around high2 opens: 31 above it is
            // outside, and 30 above it places the second egg chunk.
            Assert.True((bool)Call(spawn, "FuHuoEggInstantiatePlatform"));
            scene.highlyNum = high2 + 30;
            Assert.False((bool)Call(spawn, "FuHuoEggInstantiatePlatform"));
            Assert.Equal(2, spawn.platformArrayList.Cast<GameObject>().Count(c => c.name == "SpacePlatformEgg(Clone)"));
        }

        [Fact]
        public void FenceChunksAreFarMoreFrequentAboveFortyFiveHundred()
        {
            StartRun();
            SpawnPlatform spawn = Play.Find<SpawnPlatform>("SpwanPlatform");
            GameScene scene = Play.Find<GameScene>("Main Camera");
            string[] fences = { "SpacePlatformFence", "Cloud_", "Ice_", "Mushroom_", "Snicker_", "Thorn_" };
            Func<long, int> fenceChunks = height =>
            {
                scene.highlyNum = height;
                int start = spawn.platformArrayList.Count;
                // Run on the same random seed, 300 choices at each height give counts that can be
                // compared.
                for (int i = 0; i < 300; i++)
                    Call(spawn, "SelectAndInstantiatePlatform");
                return spawn.platformArrayList.Cast<GameObject>().Skip(start).Count(c => fences.Any(f => c.name.StartsWith(f)));
            };
            int low = fenceChunks(250), high = fenceChunks(4501);
            // Below the threshold fence chunks are rare but present; at 4501 they must be more
            // than three times as many.
            Assert.InRange(low, 1, 40);
            Assert.True(high > 3 * low, low + " fence chunks low, " + high + " high");
        }

        [Fact]
        public void BackgroundTextureStaysAmongItsFiveRisingAndFalling()
        {
            string shown = StartRun();
            BackGround background = Play.Find<BackGround>("BackGround");
            Player player = Play.Find<Player>("Player");
            string[] maps = { "map_001", "map_002", "map_003", "map_004", "map_005" };
            foreach (float direction in new[] { 10f, -10f })
            {
                // A positive jump speed stands for rising and a negative one for falling; each
                // direction swaps the two tiles in turn, twelve times.
                player.jumpSpeed = direction;
                for (int i = 0; i < 12; i++)
                {
                    MeshRenderer mesh = i % 2 == 0 ? background.mesh0 : background.mesh1;
                    Call(background, "ReplaceBackgroudTexture", mesh);
                    Assert.Contains(mesh.material.mainTexture.name, maps);
                    // The swapped tile goes past the other one, above it rising and below it falling.
                    Transform other = i % 2 == 0 ? background.backGround1 : background.backGround0;
                    float gap = Field<Vector3>(background, "distancemove").y;
                    Assert.Equal(other.localPosition.y + (direction > 0 ? gap : -gap), mesh.transform.parent.localPosition.y, 3);
                }
            }
            // Swapping textures by hand does not raise GameLevel above 1.
            Assert.Equal(1, Play.Data.GameLevel);
            // Four seconds of real play must still leave both tiles with textures from the five
            // maps.
            shown += Play.Lines("run 4");
            Assert.Contains(background.mesh0.material.mainTexture.name, maps);
            Assert.Contains(background.mesh1.material.mainTexture.name, maps);
            Assert.DoesNotContain("[error]", shown);
        }
    }
}
