// The start: plays the engine player's part. Loads the Init scene, then runs one frame after each typed command:
// click PATH | key NAME | wait SECONDS | send PATH METHOD [ARG] | show [PATH] | quit (or end of input).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Used when no --prefs argument is given; a later --prefs replaces it.
        string prefs = "player.prefs";
        for (int i = 0; i < args.Length; i++)
        {
            // The ++i consumes the flag's value so the loop does not read it again as a flag. A
            // flag with no value after it fails its condition and falls through to the usage
            // error.
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            else if (args[i] == "--development") Engine.IsDevelopmentBuild = true;
            else if (args[i] == "--screen" && i + 1 < args.Length)
            {
                // For example, "1280x720" splits into "1280" and "720". These parses run outside
                // the command loop's try, so a bad size stops the program.
                string[] wh = args[++i].Split('x');
                Engine.ScreenWidth = int.Parse(wh[0]);
                Engine.ScreenHeight = int.Parse(wh[1]);
            }
            else
            {
                Console.Error.WriteLine("usage: host [--prefs FILE] [--development] [--screen WxH]");
                return 2;
            }
        }
        Engine.PrefsFile = prefs;
        Engine.LoadFirstScene("Init");
        // One frame runs before any input is read, so the Init scene has started before the first
        // command.
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // The count of 4 keeps everything after the third word as one item, with its spaces.
            // For example, "send Canvas/Btn Say hi there" gives the ARG "hi there".
            string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (w[0])
                {
                    case "click":
                        if (!Engine.Click(Rest(line, 1))) Console.WriteLine("nothing there takes a tap");
                        break;
                    // The key name is matched without regard to case. An unknown name throws
                    // ArgumentException, and a missing word throws IndexOutOfRangeException; both
                    // are caught below.
                    case "key": Engine.PressKey(Enum.Parse<KeyCode>(w[1], true)); break;
                    case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                    case "send": Engine.Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
                    case "show": Console.Write(Engine.Show(w.Length > 1 ? Rest(line, 1) : null)); break;
                    case "quit": Engine.QuitRequested = true; break;
                    default: Console.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("error: " + e.Message);
            }
            if (!Engine.QuitRequested) Engine.Frame();
        }
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>The words from the n-th on (paths may hold spaces, e.g. "Image (1)").</summary>
    private static string Rest(string line, int n)
    {
        // The count n + 1 keeps the rest of the line in the last item. With n = 1, "click
        // Canvas/Image (1)" gives "Canvas/Image (1)".
        return line.Trim().Split(' ', n + 1, StringSplitOptions.RemoveEmptyEntries)[n];
    }
}
