/*
 * Drives the host with typed command lines through Play, then checks the live scene,
 * Time.timeScale and the printed show output for pausing, the quit dialog, screen scaling and
 * loading. Each test begins with Play.Start, so it gets a fresh host and data folder. Its later
 * Play.Lines calls must stay in order, because each one continues from the scene the previous one
 * left. Music pulls the background music's state out of printed text and Dialogs counts open quit
 * dialogs, so the assertions can compare states before and after a tap.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The application: pause, quit dialog, screen helpers, loading.</summary>
    public class AppTests
    {
        // The pause button is live once the start boost is over, some 6 s after loading; the
        // player dies near 9 s and the revive panel runs out by 15 s.
        private const string ToRun = "load GameSceneLoading;run 7";

        // The background music's state and time in show's line, e.g. "stopped at 6.50".
        private static string Music(string shown)
        {
            // Last is taken because one output can hold several show dumps, and the group drops
            // the trailing "s". With no matching audio line, Last throws and the test fails.
            return Regex.Matches(shown, @"audio BackGroundMusic: .*, (\w+ at [\d.]+)s").Last().Groups[1].Value;
        }

        private static int Dialogs()
        {
            // Counts by name over every scene object rather than using GameObject.Find, so a
            // duplicated dialog gives 2 instead of passing as found.
            return Engine.SceneObjects.Count(go => go.name == "GameQuit(Clone)");
        }

        [Fact]
        public void PauseFreezesTheGameAndContinueResumesTheMusicWhereItWas()
        {
            Play.Start();
            // The extra run of 1 s after the tap checks that the music stays stopped while game
            // time is frozen.
            string paused = Play.Lines(ToRun + ";tap PauseButton;run 1;show");
            Assert.StartsWith("stopped", Music(paused));
            // Keeps only the stopped position, so the resumed line must name the very same time,
            // which shows the music resumed rather than restarted.
            string time = Music(paused).Replace("stopped at ", "");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(GameObject.Find("PauseMenu").activeSelf);

            string resumed = Play.Lines("tap ContinueButton;show");
            Assert.Equal("playing at " + time, Music(resumed));
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("PauseMenu"));

            // The pause command comes from outside the game's buttons, and it must bring up the
            // same menu and freeze time just as the button does.
            Play.Lines("pause");
            Assert.True(GameObject.Find("PauseMenu").activeSelf);
            Assert.Equal(0f, Time.timeScale);
            Assert.DoesNotContain("[error]", paused + resumed);
        }

        [Fact]
        public void PauseIsIgnoredAtGameOverAndMusicResumesAfterTheAppComesBack()
        {
            Play.Start();
            // By 15 s the revive panel has run out and the game-over screen is up, so the pause
            // that follows must neither open the menu nor stop time.
            string over = Play.Lines("load GameSceneLoading;run 15;pause;show");
            Assert.Contains("label HighScore:", over);
            Assert.Null(GameObject.Find("PauseMenu"));
            Assert.Equal(1f, Time.timeScale);

            Play.Start();
            // Pause, resume, then Continue: half a second later the music must be playing again.
            string back = Play.Lines(ToRun + ";pause;resume;tap ContinueButton;run 0.5;show");
            Assert.StartsWith("playing", Music(back));
        }

        [Fact]
        public void EscapeOpensTheQuitDialogNoClosesItYesQuits()
        {
            Play.Start();
            string shown = Play.Lines("press Escape;run 0.1");
            Assert.NotNull(GameObject.Find("ButtonYes"));
            Assert.Equal(1, Dialogs());
            shown += Play.Lines("tap ButtonNo;run 0.1");
            Assert.Equal(0, Dialogs());

            // No run comes between Escape and the tap, so the dialog's Yes button is reachable
            // within the same batch of lines.
            shown += Play.Lines("press Escape;tap ButtonYes");
            Assert.True(Engine.QuitRequested);
            Assert.DoesNotContain("[error]", shown);
        }

        [Fact]
        public void QuitDialogPausesTheRunOnceAndNeverDuringARevive()
        {
            Play.Start();
            // Two Escape presses in a row must still leave a single dialog, with the music stopped
            // at one time.
            string open = Play.Lines(ToRun + ";press Escape;press Escape;run 0.5;show");
            Assert.Equal(1, Dialogs());
            string time = Music(open).Replace("stopped at ", "");
            string closed = Play.Lines("tap ButtonNo;show");
            Assert.Equal("playing at " + time, Music(closed));
            Play.Lines("run 0.1");
            Assert.Equal(0, Dialogs());

            // Home and Menu open it too.
            Play.Lines("press Home;run 0.1");
            Assert.Equal(1, Dialogs());
            // After No closes the Home dialog, Menu opens exactly one new dialog.
            Play.Lines("tap ButtonNo;run 0.1;press Menu;run 0.1");
            Assert.Equal(1, Dialogs());
            Play.Lines("tap ButtonNo;run 0.1");

            // During the revive panel nothing opens; at game over the dialog hides the panel,
            // and No brings it back.
            Play.Lines("run 3;press Escape;run 0.1");
            // Some 3 s later the player has died and the revive panel is showing, so Escape opens
            // no dialog and the panel stays active.
            Assert.True(GameObject.Find("ResurrectionPanel").activeSelf);
            Assert.Equal(0, Dialogs());
            // Another 6 s carries the run past the panel's end into game over, where Escape opens
            // the dialog again.
            Play.Lines("run 6;press Escape;run 0.1");
            Assert.Equal(1, Dialogs());
            // GameObject.Find only returns active objects, so a null here means the dialog has
            // hidden the game-over screen.
            Assert.Null(GameObject.Find("GameEnd"));
            string end = Play.Lines("tap ButtonNo;run 0.1;show");
            Assert.Contains("label HighScore:", end);
            Assert.DoesNotContain("[error]", open + closed + end);
        }

        [Fact]
        public void MenuBackgroundIsScaledByTheAspectOnceAndParticleQueued()
        {
            Play.Start();
            Play.Lines("run 0.5");
            // A precision of 4 decimals allows for float error in the aspect-derived scale.
            Assert.Equal(0.75f, GameObject.Find("MenuBackground").transform.localScale.x, 4);
            Assert.Equal(0.75f, GameObject.Find("MenuBackground").transform.localScale.y, 4);
            // 3000 is Unity's Transparent render queue value.
            Assert.Equal(3000, GameObject.Find("MenuParticle").renderer.sharedMaterial.renderQueue);
        }

        [Fact]
        public void LoadingOpensTheGameSceneHalfASecondLater()
        {
            Play.Start();
            // Loading takes half a second: at 0.4 s the loading scene still shows, and at 0.6 s
            // the game scene has replaced it.
            Assert.Contains("--- GameSceneLoading ---", Play.Lines("load GameSceneLoading;run 0.4;show"));
            string shown = Play.Lines("run 0.2;show");
            Assert.Contains("--- GameScene ---", shown);
            Assert.Equal("GameScene", Application.loadedLevelName);
            Assert.DoesNotContain("[error]", shown);
        }
    }
}
