using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through the host as a user would.
/// </summary>
public abstract class SceneTest
{
    static SceneTest()
    {
        Scenes.Register();
    }

    protected static GameObject Find(string name) => Player.Objects.First(g => g.name == name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static bool Clickable(string name) => Get<Collider2D>(name).enabled;

    /// <summary>
    /// Loads the Bar, clicks the alien and closes its dialog once its text is typed.
    /// </summary>
    protected static void Dismiss()
    {
        Player.Load("Bar");
        Player.Click("Alien");
        Player.Wait(2);
        Player.Click("AlienDialogBody");
    }

    /// <summary>
    /// Opens an object's dialog and, once its text is typed, clicks a choice.
    /// </summary>
    protected static void Choose(string objectName, string choice)
    {
        Player.Click(objectName);
        Player.Wait(2);
        Player.Click(choice);
    }

    protected static string Output(Action play)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
