// The tests' one helper: starts the host (host/Program.cs) on a fresh data folder and plays typed
// lines through it, as the player would, returning what it printed. Between lines a test may look
// at the scene, or set up what it needs, through the game's own objects.
using System;
using System.IO;
using UnityEngine;

namespace Tests
{
    internal static class Play
    {
        public static string NewData()
        {
            string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            return data;
        }

        /// <summary>Starts the host on that data folder (a new one when null); no network unless asked.</summary>
        public static string Start(string data = null, bool network = false, params string[] options)
        {
            Application.internetReachability = network ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            StringWriter output = new StringWriter();
            string[] args = new string[options.Length + 4];
            options.CopyTo(args, 0);
            args[options.Length] = "--data";
            args[options.Length + 1] = data ?? NewData();
            args[options.Length + 2] = "--seed";
            args[options.Length + 3] = "7";
            Host.Program.Start(args, output);
            return output.ToString();
        }

        /// <summary>Plays lines separated by ';' and returns what the host printed.</summary>
        public static string Lines(string lines)
        {
            StringWriter output = new StringWriter();
            Host.Program.Lines(new StringReader(lines.Replace(';', '\n')), output);
            return output.ToString();
        }

        public static GameData Data
        {
            get { return GameObject.FindWithTag("GamDatMan").GetComponent<GameData>(); }
        }

        public static T Find<T>(string name) where T : Component
        {
            return GameObject.Find(name).GetComponent<T>();
        }
    }
}
