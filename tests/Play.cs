// The tests' one helper: runs the host (host/Program.cs) on typed lines, as the player would,
// and returns what it printed.
using System;
using System.IO;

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

        public static string Run(string data, string lines, params string[] options)
        {
            StringWriter output = new StringWriter();
            string[] args = new string[options.Length + 2];
            options.CopyTo(args, 0);
            args[options.Length] = "--data";
            args[options.Length + 1] = data;
            Host.Program.Run(args, new StringReader(lines.Replace(';', '\n')), output);
            return output.ToString();
        }
    }
}
