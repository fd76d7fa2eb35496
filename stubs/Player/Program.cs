// Stand-in for the Unity player: a console host that puts GameMain in the stand-in engine's scene and plays a script of frames and input; not Unity.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays a script, one command a line ('#' starts a comment):
/// wait SECONDS | frames N | mouse X Y | press B | release B | click PATH | add TYPE | dump [PATH] | quit
/// </summary>
internal static class Program
{
    /// <summary>
    /// Each frame that Frames runs passes this fixed step to StandIn.Tick, and wait counts these
    /// steps (wait 0.5 gives 15 frames); Unity's player instead times each frame by the real clock.
    /// </summary>
    private const float FrameTime = 1f / 30f;

    private static Type s_MainType;

    private static int Main(string[] args)
    {
        string script = null;
        string save = Path.Combine(Directory.GetCurrentDirectory(), "saves");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length)
            {
                save = args[++i];
            }
            else
            {
                script = args[i];
            }
        }
        if (script == null || !File.Exists(script))
        {
            Console.Error.WriteLine("usage: Player SCRIPT [--save DIR]" + (script == null ? "" : " (no file " + script + ")"));
            return 2;
        }
        save = Path.GetFullPath(save);
        Directory.CreateDirectory(save);
        StandIn.PersistentDataPath = save;

        s_MainType = Type.GetType("GameMain, Game");
        if (s_MainType == null)
        {
            Console.Error.WriteLine("Error: no type GameMain in the Game assembly");
            return 1;
        }
        new GameObject("GameMain").AddComponent(s_MainType);

        string[] lines = File.ReadAllLines(script);
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            int hash = line.IndexOf('#');
            if (hash >= 0)
            {
                line = line.Substring(0, hash);
            }
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            try
            {
                Run(words, line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Console.WriteLine("Error: " + script + ":" + (i + 1) + ": bad command '" + line.Trim() + "'");
            }
        }
        StandIn.Quit();
        return 0;
    }

    /// <summary>Runs one command.</summary>
    private static void Run(string[] words, string line)
    {
        CultureInfo c = CultureInfo.InvariantCulture;
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "wait":
                Frames((int)Math.Round(float.Parse(words[1], c) * 30f));
                break;
            case "frames":
                Frames(int.Parse(words[1], c));
                break;
            case "mouse":
                StandIn.SetMousePosition(float.Parse(words[1], c), float.Parse(words[2], c));
                break;
            case "press":
            case "release":
                StandIn.SetMouseButton(int.Parse(words[1], c), words[0] == "press");
                Frames(1);
                break;
            case "click":
                GameObject target = StandIn.Find(rest);
                if (target == null)
                {
                    Console.WriteLine("Error: click: no object at " + rest);
                    return;
                }
                StandIn.Click(target);
                Frames(1);
                break;
            case "add":
                Add(words[1]);
                break;
            case "dump":
                GameObject root = rest.Length == 0 ? null : StandIn.Find(rest);
                if (rest.Length > 0 && root == null)
                {
                    Console.WriteLine("Error: dump: no object at " + rest);
                    return;
                }
                Console.Write(StandIn.Dump(root));
                break;
            default:
                Console.WriteLine("Error: unknown command '" + line + "'");
                break;
        }
    }

    /// <summary>Runs frames of 1/30 s.</summary>
    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            StandIn.Tick(FrameTime);
        }
    }

    /// <summary>Puts a new GameObject holding the named MonoBehaviour of the Game assembly in the scene.</summary>
    private static void Add(string typeName)
    {
        foreach (Type type in s_MainType.Assembly.GetTypes())
        {
            if ((type.Name == typeName || type.FullName == typeName) && typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract)
            {
                new GameObject(type.Name).AddComponent(type);
                return;
            }
        }
        Console.WriteLine("Error: add: no MonoBehaviour named " + typeName + " in the Game assembly");
    }
}
