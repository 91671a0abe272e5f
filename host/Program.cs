// The start: does the Unity player's part. Loads the first scene, runs the player loop and
// reads typed commands from standard input (see README.md).
using System;
using System.Globalization;
using UnityStandIn;

public static class Program
{
    public static void Main()
    {
        // Runs once, before the first command is read.
        Player.Boot();
        string line;
        // ReadLine gives null when standard input ends; the loop then exits to the Quit below, so
        // running out of input acts like quit.
        while ((line = Console.ReadLine()) != null)
        {
            // Splits on spaces only and drops empty pieces, so "  tap  A.B  2 " gives tap, A.B and
            // 2.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped before the echo, so they neither
            // print nor advance a frame.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                // words[2..] is an empty array when no arguments follow the target.
                case "tap" when words.Length > 1:
                    Player.Tap(words[1], words[2..]);
                    break;
                case "press" when words.Length > 1:
                    Player.Press(words[1]);
                    break;
                case "drag" when words.Length > 2:
                    Player.Drag(words[1], words[2]);
                    break;
                case "wait" when words.Length > 1:
                    // The invariant culture makes 0.5 mean half a second on any locale; text that
                    // is not a number throws and ends the program.
                    Player.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    foreach (string text in Player.Show())
                    {
                        Console.WriteLine(text);
                    }
                    break;
                case "quit":
                    Player.Quit();
                    // Returning here skips the Quit after the loop, so Quit runs once.
                    return;
                default:
                    Console.WriteLine("commands: tap Component.Method [args] | press NAME | drag FROM TO | wait SECONDS | show | quit");
                    // continue skips the Step below, so a bad command never advances the player.
                    continue;
            }
            // Every accepted command except quit, show included, is followed by one Step.
            Player.Step();
        }
        Player.Quit();
    }
}
