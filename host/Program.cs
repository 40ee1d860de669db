// The host: does the engine's part as one short console program. It builds the scenes of
// Scenes.cs from the real classes of src/, runs fixed frames of 1/60 s and reads the player's
// input as typed lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Turns typed lines into engine input: Start wires the engine's output, scene builder and
    /// asset loader and opens the menu scene, then Lines reads one command per line, each moving
    /// time forward in whole fixed frames or acting on objects directly.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            return Run(args, Console.In, Console.Out);
        }

        /// <summary>
        /// Exit code 2 when the options can't be read, otherwise 0 once Lines returns, whether by
        /// quit, the end of input or a quit the game asked for.
        /// </summary>
        public static int Run(string[] args, TextReader input, TextWriter output)
        {
            if (!Start(args, output))
                return 2;
            Lines(input, output);
            return 0;
        }

        /// <summary>Reads the options and opens the first scene.</summary>
        public static bool Start(string[] args, TextWriter output)
        {
            bool android = false;
            // Without --seed each run starts from the current tick count, so two runs differ; pass
            // --seed to repeat one.
            int seed = Environment.TickCount;
            string data = "data";
            for (int i = 0; i < args.Length; i++)
            {
                // An option with nothing after it fails its length test and falls to the usage
                // line like any unknown word, so "--seed" alone makes Start return false and Run
                // return 2.
                if (args[i] == "--android")
                    android = true;
                else if (args[i] == "--seed" && i + 1 < args.Length)
                    seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--data" && i + 1 < args.Length)
                    data = args[++i];
                else
                {
                    output.WriteLine("usage: Host [--android] [--seed N] [--data DIR]");
                    return false;
                }
            }
            Engine.Output = output;
            Engine.SceneBuilder = Scenes.Build;
            Engine.AssetLoader = Scenes.Load;
            // The data folder is made absolute before Reset gets it, so a relative --data is taken
            // from the current directory.
            Engine.Reset(Path.GetFullPath(data), android, seed);
            Engine.LoadLevel("MenuSceneLoading");
            return true;
        }

        /// <summary>Plays the typed lines until quit, the end of the input or Application.Quit.</summary>
        public static void Lines(TextReader input, TextWriter output)
        {
            // Set again so Lines can run with a writer other than the one Start was given.
            Engine.Output = output;
            string line;
            // QuitRequested is tested before each read, so a quit raised during the previous
            // command's frames stops before another line is taken.
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                // Only spaces split words, and a run of them counts as one; a blank line is
                // skipped without an echo.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                output.WriteLine("> " + line.Trim());
                // Only argument errors are caught: a missing word ("hold A") gives
                // IndexOutOfRangeException, a bad number FormatException and an unknown key name
                // ArgumentException; the line is reported and the next one read.
                try
                {
                    if (!Command(words, output))
                        break;
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    output.WriteLine("can't read '" + line.Trim() + "': " + e.Message);
                }
            }
        }

        private static bool Command(string[] words, TextWriter output)
        {
            switch (words[0])
            {
                case "run":
                    Frames(Seconds(words[1]));
                    break;
                case "hold":
                    KeyCode held = Key(words[1]);
                    Engine.SetKey(held, true);
                    Frames(Seconds(words[2]));
                    Engine.SetKey(held, false);
                    break;
                case "press":
                    KeyCode pressed = Key(words[1]);
                    Engine.SetKey(pressed, true);
                    Frames(1);
                    Engine.SetKey(pressed, false);
                    break;
                case "tilt":
                    Engine.Tilt(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "tap":
                    Tap(words[1], output);
                    break;
                case "send":
                    // A name may hold spaces ("Main Camera"): the longest one that names an object.
                    int named = words.Length - 2;
                    // named starts at every word but the last, which must be the method, and drops
                    // one word at a time: "send Main Camera OnPause x" tries "Main Camera
                    // OnPause", then "Main Camera", which matches, so words[3] is the method and
                    // "x" its argument; with no words after the method, null is sent.
                    while (named > 1 && GameObject.Find(string.Join(" ", words, 1, named)) == null)
                        named--;
                    GameObject receiver = GameObject.Find(string.Join(" ", words, 1, named));
                    if (receiver == null)
                        output.WriteLine("no active object " + words[1]);
                    else
                        receiver.SendMessage(words[named + 1], words.Length > named + 2 ? string.Join(" ", words, named + 2, words.Length - named - 2) : null);
                    break;
                case "load":
                    // One frame loads the scene at its end, the next is the new scene's first.
                    Application.LoadLevel(words[1]);
                    Frames(2);
                    break;
                case "pause":
                    Engine.ApplicationPause(true);
                    break;
                case "resume":
                    Engine.ApplicationPause(false);
                    break;
                case "show":
                    Show(output);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("unknown line: run S, hold KEY S, press KEY, tilt X, tap NAME, send NAME METHOD [ARG], load SCENE, pause, resume, show, quit");
                    break;
            }
            // A command that works still ends Lines when the game asked to quit during its frames.
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// Rounds seconds to whole frames of Engine.FrameTime: with frames of 1/60 s, "0.5" gives
        /// 30, "0.01" gives 1 and "0.005" gives 0, which runs no frame.
        /// </summary>
        private static int Seconds(string text)
        {
            return (int)Math.Round(float.Parse(text, CultureInfo.InvariantCulture) / Engine.FrameTime);
        }

        /// <summary>
        /// The key name is case-insensitive, so "space" gives KeyCode.Space; Enum.Parse also takes
        /// a number such as "32".
        /// </summary>
        private static KeyCode Key(string text)
        {
            return (KeyCode)Enum.Parse(typeof(KeyCode), text, true);
        }

        private static void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
                Engine.Step();
        }

        // An object gets OnClick only while its collider is enabled, as NGUI's touch does.
        private static void Tap(string name, TextWriter output)
        {
            GameObject target = GameObject.Find(name);
            if (target == null)
                output.WriteLine("no active object " + name);
            else if (target.collider == null || !target.collider.enabled)
                output.WriteLine(name + " can't be tapped now");
            else
                target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        // Prints the screen: each enabled UILabel's text and UISprite's spriteName on an active
        // object, by object name, the buttons that can be tapped now, and each audio source.
        private static void Show(TextWriter output)
        {
            output.WriteLine("--- " + Application.loadedLevelName + " ---");
            // Counts active objects per name so that only names used more than once get a parent
            // prefix below.
            Dictionary<string, int> names = new Dictionary<string, int>();
            // activeInHierarchy leaves out children of an inactive parent, such as the buttons on
            // a hidden pause menu.
            List<GameObject> active = new List<GameObject>(Engine.SceneObjects).FindAll(go => go.activeInHierarchy);
            foreach (GameObject go in active)
                names[go.name] = names.ContainsKey(go.name) ? names[go.name] + 1 : 1;
            foreach (GameObject go in active)
            {
                // Two "Label" objects under ButtonOne and ButtonTwo print as ButtonOne/Label and
                // ButtonTwo/Label; a duplicate at the root keeps its bare name, and two under one
                // parent still print alike.
                string name = names[go.name] > 1 && go.transform.parent != null ? go.transform.parent.name + "/" + go.name : go.name;
                UILabel label = go.GetComponent<UILabel>();
                if (label != null && label.enabled)
                    output.WriteLine("label " + name + ": " + label.text);
                // A button needs a UIEventListener as well as an enabled collider, so an object
                // Tap would still click but that has no listener is not listed.
                if (go.GetComponent<UIEventListener>() != null && go.collider != null && go.collider.enabled)
                    output.WriteLine("button " + name);
                UISprite sprite = go.GetComponent<UISprite>();
                if (sprite != null && sprite.enabled)
                    output.WriteLine("sprite " + name + ": " + sprite.spriteName);
                // Every component is scanned so each AudioSource on one object is printed, not
                // just the first.
                foreach (Component component in go.components)
                {
                    AudioSource audio = component as AudioSource;
                    if (audio != null)
                        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "audio {0}: clip {1}, volume {2:0.##}, {3} at {4:0.00}s, last one-shot {5}",
                            name, audio.clip == null ? "none" : audio.clip.name, audio.volume, audio.isPlaying ? "playing" : "stopped",
                            audio.time, audio.lastOneShot == null ? "none" : audio.lastOneShot.name));
                }
            }
        }
    }
}
