/*
 * Reads commands from standard input, one per line, and runs the game for each one. A command
 * becomes touches, a held key or plain waiting, played over 0.02-second engine frames. A status
 * line is printed after each command that parses, and once after start_01 loads. Main registers
 * the scene builders before Engine.Load, because Load looks the builder up by name. Run sets
 * Input.touches only for the frames it runs and then empties it, so each touch phase lasts just
 * its own frames.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game from standard input, a command a line, and prints a status line after each.
/// </summary>
public static class Program
{
    const string Usage = "commands: wait S | tap X Y | drag X1 Y1 X2 Y2 S | key K S (K: space j l up down left right)";
    static readonly string[] Keys = { "space", "j", "l", "up", "down", "left", "right" };

    public static void Main()
    {
        Scenes.Register();
        Engine.Load("start_01");
        Status();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float[] n;
            // For key, the second word is the key name, so the numbers start at the third word.
            // Any word that is not a number sets n to null, and the line falls to the usage
            // message.
            try { n = words.Skip(words.FirstOrDefault() == "key" ? 2 : 1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray(); }
            catch (FormatException) { n = null; }
            switch (words.FirstOrDefault(), n?.Length)
            {
                case ("wait", 1):
                    Run(n[0]);
                    break;
                case ("tap", 2):
                    Run(0, Touch(n[0], n[1], TouchPhase.Began));
                    Run(0, Touch(n[0], n[1], TouchPhase.Ended));
                    break;
                case ("drag", 5):
                    Run(0, Touch(n[0], n[1], TouchPhase.Began));
                    Run(0, Touch(n[2], n[3], TouchPhase.Moved));
                    Run(n[4], Touch(n[2], n[3], TouchPhase.Stationary));
                    Run(0, Touch(n[2], n[3], TouchPhase.Ended));
                    break;
                case ("key", 1) when Keys.Contains(words[1]):
                    Input.keys.Add(words[1]);
                    Run(n[0]);
                    // The key is released and one more frame runs, so scripts can see GetKeyUp for
                    // it before the next command.
                    Input.keys.Clear();
                    Run(0);
                    break;
                default:
                    Console.Error.WriteLine(Usage);
                    continue;
            }
            Status();
        }
    }

    static Touch Touch(float x, float y, TouchPhase phase) => new Touch { position = new Vector2(x, y), phase = phase };

    /// <summary>Frames for the given seconds (one at least), with these touches held.</summary>
    static void Run(float seconds, params Touch[] touches)
    {
        Input.touches = touches;
        // Example: wait 0.5 gives round(0.5 / 0.02) = 25 frames. Wait 0, as used by tap, still
        // runs one frame.
        for (var frame = 0; frame < Math.Max(1, (int)Math.Round(seconds / 0.02f)); frame++) Engine.Frame();
        Input.touches = new Touch[0];
    }

    static void Status()
    {
        var line = FormattableString.Invariant($"{Application.loadedLevelName} time={Time.time:F2} timeScale={Time.timeScale}");
        var player = GameObject.FindWithTag("Player");
        // The player position and the enemy count are added only while an object tagged Player
        // exists, which is in the prefabs scene.
        if (player) line += $" player={player.transform.position} ai_tank={GameObject.FindGameObjectsWithTag("ai_tank").Length}";
        foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
            if (text.renderer.enabled) line += $" {text.gameObject.name}={text.text}";
        Console.WriteLine(line);
    }
}
