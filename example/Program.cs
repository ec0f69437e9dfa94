using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game in the Title scene and plays it from commands read one a line from standard
/// input until it ends: click NAME, hover NAME, key KEYCODE, wait SECONDS, show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player.Load("Title");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    Player.Click(argument);
                    break;
                case "hover":
                    Player.Hover(argument);
                    break;
                case "key" when Enum.TryParse(argument, out KeyCode key):
                    Player.Key(key);
                    break;
                case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                    Player.Wait(seconds);
                    break;
                case "show":
                    Player.Frame();
                    Console.Write(Player.Show());
                    break;
                case "":
                    break;
                default:
                    Console.WriteLine($"unknown command: {line.Trim()}");
                    break;
            }
        }
    }
}
