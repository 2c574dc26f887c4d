// The console player: does the Unity player's part for the game's scripts (builds the first scene, runs frames at a
// fixed step, turns a script of input into touches, keys, handler calls and physics events) and is the program's start.
using System;
using System.IO;

namespace StandInPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string script = null, data = null;
            int? seed = null;
            bool offline = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--offline": offline = true; break;
                    case "--language": UnityEngine.Application.systemLanguage = Enum.Parse<UnityEngine.SystemLanguage>(args[++i]); break;
                    default: script = args[i]; break;
                }
            }
            data = data ?? Path.Combine(Path.GetTempPath(), "eraser-baseball-" + Guid.NewGuid().ToString("N"));
            var player = new Player(data, seed, offline, Console.WriteLine);
            player.Boot();
            using (TextReader input = script != null ? File.OpenText(script) : Console.In)
            {
                string line;
                while ((line = input.ReadLine()) != null && player.Execute(line)) { }
            }
            player.Quit();
            return 0;
        }
    }
}
