// The start: plays Unity's part - builds the first scene, then runs frames driven by
// commands read from standard input, one a line, until the input ends or the game quits.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Saved data goes to a folder named save under the working directory unless --data names
        // another one. The folder is created before the engine host is reset with it.
        string data = Path.Combine(Directory.GetCurrentDirectory(), "save");
        for (int i = 0; i < args.Length; i++)
        {
            // Any argument other than --data followed by a value ends the run with the usage text
            // and exit code 2. A trailing --data with nothing after it counts as such an argument.
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else
            {
                Console.Error.WriteLine("usage: Host [--data DIR]   (commands on standard input: wait SECONDS, key NAME, click NAME, touch X Y, swipe X1 Y1 X2 Y2, screen, quit)");
                return 2;
            }
        }
        Directory.CreateDirectory(data);

        EngineHost.Reset(data);
        // The host is reset with the data folder before the scene is built. The scene objects'
        // Awake methods run inside FirstScene.Build when each object is switched on.
        FirstScene.Build();

        string line;
        // The quit flag is checked before each line is read. The loop ends when the game has asked
        // to quit or standard input runs out, and both end with 0.
        while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Only the first run of spaces or tabs splits the command from its argument. For
            // example, 'Touch 10  20' gives cmd 'touch' and arg '10  20'.
            string[] parts = line.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string cmd = parts[0].ToLowerInvariant();
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (cmd)
            {
                case "wait":
                    float seconds;
                    // Parsing uses the invariant culture, so '0.5' works under any system locale.
                    // '1,5', text, or a negative value prints a message and runs no frame.
                    if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                    {
                        Console.WriteLine("wait: expected a number of seconds, got '" + arg + "'");
                        break;
                    }
                    EngineHost.RunSeconds(seconds);
                    break;

                case "key":
                    KeyCode key;
                    // Enum.TryParse also accepts plain numbers such as '99999', so IsDefined turns
                    // away numbers that name no KeyCode. Names match without regard to case.
                    if (!Enum.TryParse(arg, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
                    {
                        Console.WriteLine("key: unknown key '" + arg + "'");
                        break;
                    }
                    EngineHost.PressKey(key);
                    EngineHost.Frame();
                    break;

                case "quit":
                    return 0;

                case "click":
                    UICommands.Click(arg);
                    EngineHost.Frame();
                    break;

                case "touch":
                    float[] xy = Numbers(arg, 2);
                    if (xy == null)
                    {
                        Console.WriteLine("touch: expected X Y, got '" + arg + "'");
                        break;
                    }
                    float x = xy[0], y = xy[1];
                    // On the phone Unity also reports the first finger as mouse button 0.
                    EngineHost.SetMouse(new Vector3(x, y, 0f), true);
                    EasyTouch.SimulateTouch(new Vector2(x, y));
                    EngineHost.Frame();
                    // The tap spans two frames: the first sees the button down at the point, the
                    // second sees it up at the same point.
                    EngineHost.SetMouse(new Vector3(x, y, 0f), false);
                    EngineHost.Frame();
                    break;

                case "swipe":
                    float[] p = Numbers(arg, 4);
                    if (p == null)
                    {
                        Console.WriteLine("swipe: expected X1 Y1 X2 Y2, got '" + arg + "'");
                        break;
                    }
                    // A swipe presses at the start point and releases at the end point, one frame
                    // each.
                    EngineHost.SetMouse(new Vector3(p[0], p[1], 0f), true);
                    EasyTouch.SimulateSwipe(new Vector2(p[0], p[1]), new Vector2(p[2], p[3]));
                    EngineHost.Frame();
                    EngineHost.SetMouse(new Vector3(p[2], p[3], 0f), false);
                    EngineHost.Frame();
                    break;

                case "screen":
                    // Printing the screen runs no frame, so the game state does not advance.
                    UICommands.Screen();
                    break;

                default:
                    Console.WriteLine("unknown command: " + line + "   (commands: wait SECONDS, key NAME, click NAME, touch X Y, swipe X1 Y1 X2 Y2, screen, quit)");
                    break;
            }
        }
        return 0;
    }

    /// <summary>The count numbers of arg (screen pixels), or null where arg is not that.</summary>
    static float[] Numbers(string arg, int count)
    {
        // Exactly count numbers are required. 'touch 10' or 'touch 10 20 30' gives null, as does
        // any part that fails invariant parsing.
        string[] parts = arg.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != count) return null;
        float[] res = new float[count];
        for (int i = 0; i < count; i++)
        {
            if (!float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out res[i])) return null;
        }
        return res;
    }
}
