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
        Directory.Delete(Dir, true);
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

    /// <summary>Runs the commands; returns what they print and what the game printed (logs, OpenURL).</summary>
    protected string Out(params string[] lines)
    {
        var w = new StringWriter();
        var old = Console.Out;
        Console.SetOut(w);
        try { return Run(lines) + "\n" + w; }
        finally { Console.SetOut(old); }
    }

    /// <summary>The dialogue's text while it shows, else null.</summary>
    protected static string Message
    {
        get { return SubDialogueSystem.Instance.MyGameObject.activeSelf ? SubDialogueSystem.Instance.MessageText.text : null; }
    }

    /// <summary>The server stand-in's store as text.</summary>
    protected string Store { get { return File.ReadAllText(Path.Combine(Dir, "backtory-server.json")); } }

    /// <summary>The server unreachable: its store in a folder that doesn't exist.</summary>
    protected void NoServer()
    {
        System.Environment.SetEnvironmentVariable("BACKTORY_STORE", Path.Combine(Dir, "missing", "store.json"));
    }

    /// <summary>Signed in online, the first character chosen: the level page is up.</summary>
    protected void ToSelectLevel()
    {
        StartNamed();
        MainManager.Instance.StartOnlineProcesses();
        MainManager.Instance.SelectCharacterResult(0);
        Run("wait 0.5");
    }

    /// <summary>An offline game of two (Alireza, Sara) on the first board, until its first round.</summary>
    protected void StartOffline()
    {
        StartNamed();
        MainManager.Instance.OfflineGame_ChoosePlayerCount(2);
        MainManager.Instance.LocalPlayersName[1] = "Sara";
        MainManager.Instance.SelectLevelResult(0);
        for (int i = 0; i < 500 && !Host.All<UI_GamePlay_Offline_Username>().Any(u => u.MyAnimator.GetBool("Show")); i++)
            Host.Step();
    }

    protected static T One<T>() where T : UnityEngine.Object
    {
        return Host.All<T>().First(o => !(o is Component c) || c.gameObject.activeInHierarchy);
    }

    /// <summary>The name checks' messages (UsernameWindow, ChangeNameScene).</summary>
    protected const string EmptyName = ".ﺪﯿﻨﻛ ﺩﺭﺍﻭ ﻭﺭ ﻢﺳﺍ ﺪﯾﺎﺑ ﺎﻤﺘﺣ", ShortName = ".ﻪﻫﺎﺗﻮﻛ ﯽﻠﯿﺧ ﺪﯾﺩﺮﻛ ﺩﺭﺍﻭ ﻪﻛ ﯽﻤﺳﺍ";

    protected static UserManager User { get { return MainManager.Instance.UserManager; } }
}
