/*
 * Reads the save folder and the robot switch from the arguments and starts the game through
 * GameScene. It then runs one text command per input line and answers each with "ok" or with "? "
 * and the trimmed line. It stops when input ends, when the game asks to quit, or on a quit
 * command.
 */
using System;
using System.IO;

/// <summary>
/// The start: builds the game's scene and reads one command a line from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string dataDir = Path.Combine(Environment.CurrentDirectory, "save");
        // The loop stops one short of the end, so a trailing "--data" with no value is ignored;
        // when "--data" appears more than once, the last one wins.
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--data")
            {
                dataDir = Path.GetFullPath(args[i + 1]);
            }
        }
        // The robot switch is on when "--robot" appears anywhere among the arguments, even as the
        // value right after "--data".
        GameScene.Start(dataDir, Array.IndexOf(args, "--robot") >= 0);
        string line;
        while ((line = Console.ReadLine()) != null && !UnityEngine.EngineLoop.QuitRequested)
        {
            // This gives at most three parts: the command, its first argument and the rest of the
            // line unsplit, so "type NAME some text" keeps the spaces inside the text; runs of
            // spaces between words yield no empty parts.
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                continue;
            }
            bool ok = true;
            switch (parts[0])
            {
                case "frames":
                    ok = parts.Length > 1 && int.TryParse(parts[1], out int n);
                    if (ok)
                    {
                        GameScene.RunFrames(int.Parse(parts[1]));
                    }
                    break;
                case "click":
                    // The name is cut from the trimmed line after "click " (six characters) rather
                    // than taken from parts, so a name or path holding spaces reaches Click whole.
                    ok = parts.Length > 1 && GameScene.Click(line.Trim().Substring(6).Trim());
                    break;
                case "key":
                    ok = parts.Length > 1 && GameScene.Key(parts[1]);
                    break;
                case "swipe":
                    ok = parts.Length > 1 && GameScene.Swipe(parts[1]);
                    break;
                case "type":
                    ok = parts.Length > 2 && GameScene.Type(parts[1], parts[2]);
                    break;
                case "screen":
                    // The dump is written first and then followed by "ok" like every other
                    // command.
                    Console.Write(GameScene.Screen());
                    break;
                case "quit":
                    UnityEngine.Application.Quit();
                    return 0;
                default:
                    ok = false;
                    break;
            }
            Console.WriteLine(ok ? "ok" : "? " + line.Trim());
        }
        if (UnityEngine.EngineLoop.QuitRequested)
        {
            Console.WriteLine("the game quit");
        }
        return 0;
    }
}
