// The host's start: options, the launch, then one command a line from standard input, each followed
// by the screen.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace weldatix.qmaze.example
{
    /// <summary>
    /// Option pairs choose the language, screen size and prefs file for Scene.Launch. Input lines
    /// are then echoed, run, and followed by the screen until input ends or Command returns false.
    /// The exit code is 0 after that, and 2 on an unknown option.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Invariant culture keeps int.Parse and every printed number independent of the
            // machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            SystemLanguage language = SystemLanguage.English;
            int width = 1080;
            int height = 1920;
            string prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
            // Options are read in pairs, so a trailing option with no value is skipped because the
            // loop needs i + 1 in range.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--lang":
                        language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[i + 1]);
                        break;
                    case "--screen":
                        // "720x1280" gives 720 and 1280; a value without an x throws at size[1].
                        string[] size = args[i + 1].Split('x');
                        width = int.Parse(size[0]);
                        height = int.Parse(size[1]);
                        break;
                    case "--prefs":
                        prefs = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("usage: [--lang English|Chinese] [--screen WxH] [--prefs FILE]");
                        return 2;
                }
            }
            Scene scene = Scene.Launch(prefs, language, width, height);
            Console.Write(scene.ScreenText());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!scene.Command(line))
                {
                    break;
                }
                Console.Write(scene.ScreenText());
            }
            return 0;
        }
    }
}
