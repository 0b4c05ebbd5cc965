// What every test shares: a new persistent folder (PlayerPrefs and the server store), the stand-in reset,
// the player's scene builders, and the player's commands to drive the game.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(Dir);
        System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Dir);
        System.Environment.SetEnvironmentVariable("BACKTORY_STORE", null);
        Host.Reset();
        typeof(Scene).GetField("currentScene", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, Scenes.Loader);
        Game.Register();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>Runs the player's commands; returns what they print.</summary>
    protected string Run(params string[] lines)
    {
        return string.Join("\n", lines.Select(Game.Run).Where(r => r.Length > 0));
    }

    /// <summary>Starts at Loader, signs in and names the user, so the main menu is up.</summary>
    protected void StartNamed(string name = "Alireza")
    {
        Host.LoadScene("Loader");
        Run("wait 2", "type UsernameWindow.UserNameInputField " + name, "click UsernameWindow.OnAcceptClick", "wait 0.5");
    }

    protected static T One<T>() where T : UnityEngine.Object
    {
        return Host.All<T>().First(o => !(o is Component c) || c.gameObject.activeInHierarchy);
    }

    protected static UserManager User { get { return MainManager.Instance.UserManager; } }
}
