/*
 * Match-making: Select pays the level fee and shortens the page's card delays, then the tests
 * check which users become opponents, the cards and the move to gameplay, and the messages and
 * refunds when the server fails or too few users are left.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchMakingTests : GameTest
{
    /// <summary>
    /// The ids the opponents are expected to come from.
    /// </summary>
    static readonly string[] Ids = Enumerable.Range(1, 7).Select(i => "5a3f1c2e9b7d4e0a1c6f8b2" + i).ToArray();
    const string NoResponse = ".ﺪﺸﻧ ﺍﺮﻗﺮﺑ ﺭﻭﺮﺳ ﺎﺑ ﻁﺎﺒﺗﺭﺍ";

    /// <summary>The level's fee paid (100 of 300 coins): the match-making page, its card delays short as in a debug build.</summary>
    MatchMakePage Select()
    {
        Run("click UI_Menu_SelectLevel.OnSelectClick");
        for (int i = 0; i < 50 && Host.All<MatchMakePage>().Count == 0; i++)
            Host.Step();
        var page = One<MatchMakePage>();
        page.minWaitTime = page.maxWaitTime = 0.1f;
        return page;
    }

    MatchMakePage ToMatchMaking()
    {
        ToSelectLevel();
        return Select();
    }

    /// <summary>
    /// Sorted, so sets of ids compare regardless of order.
    /// </summary>
    static string[] Opponents { get { return MainManager.Instance.OnlinePlayers.Select(p => p.BacktoryId).OrderBy(i => i).ToArray(); } }

    [Fact]
    public void TakesThreeUsersShowsFourCardsAndStartsTheGame()
    {
        var page = ToMatchMaking();
        Run("wait 1");
        Assert.True(CoinSystem.Instance.BoardAnimator.GetBool("Hide"));
        Assert.Equal(3, Opponents.Intersect(Ids).Count());
        // The three opponents are stored comma-joined as the last met, so they can be skipped next
        // time.
        Assert.Equal(Opponents, MainManager.Instance.LastOnlinePlayerUserId.Split(',').OrderBy(i => i));
        Assert.All(page.PlayerCarts, c => Assert.True(c.MyGameObejct.activeSelf));
        Assert.Equal("Alireza", page.PlayerCarts[0].NameText.text);
        Assert.Equal(Scenes.MatchMakingRoom, Scene.CurrentScene);
        Run("wait 5");
        Assert.Equal(Scenes.GamePlay, Scene.CurrentScene);
    }

    [Fact]
    public void LastOpponentsAreNotMetAgain()
    {
        ToSelectLevel();
        // With the first four marked as last met, only the remaining three are eligible and all
        // are taken.
        MainManager.Instance.LastOnlinePlayerUserId = string.Join(",", Ids.Take(4));
        Select();
        Run("wait 0.5");
        Assert.Equal(Ids.Skip(4), Opponents);
    }

    [Fact]
    public void FewerThanThreeUsersNotMetLastTimeAreNotEnough()
    {
        var users = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "users.json"))).AsArray();
        // The store is rewritten with only the first four users, so after one match too few unmet
        // users remain and each retry shows the same message.
        File.WriteAllText(Path.Combine(Dir, "backtory-server.json"), "{\"lowestVersion\": \"1.0\", \"users\": [" + string.Join(",", users.Take(4).Select(u => u.ToJsonString())) + "]}");
        ToMatchMaking();
        Run("wait 0.5");
        Assert.Equal(3, Opponents.Length);
        MainManager.Instance.GoToMatchMaking();
        Run("wait 1");
        Assert.StartsWith(".ﺪﺸﻧ ﺍﺪﯿﭘ ىﺮﺑﺭﺎﻛ", Message);
        Assert.False(One<MatchMakePage>().PleaseWaitObject.activeSelf);
        Run("click SubDialogueSystem.OnClickOk", "wait 1");
        Assert.StartsWith(".ﺪﺸﻧ ﺍﺪﯿﭘ ىﺮﺑﺭﺎﻛ", Message);
    }

    [Fact]
    public void NoResponseShowsItsMessageAndOkRetries()
    {
        ToSelectLevel();
        // The store path points into a missing folder, so the first search fails; clearing it
        // again lets the retry on OK find three.
        NoServer();
        Select();
        Run("wait 0.5");
        Assert.StartsWith(NoResponse, Message);
        System.Environment.SetEnvironmentVariable("BACKTORY_STORE", null);
        Run("click SubDialogueSystem.OnClickOk", "wait 1");
        Assert.Null(Message);
        Assert.Equal(3, Opponents.Length);
    }

    [Fact]
    public void NoConnectionAfterTheCardsAsksThenBackRefundsTheFee()
    {
        ToMatchMaking();
        for (int i = 0; i < 50 && Opponents.Length == 0; i++)
            Host.Step();
        NoServer();
        // Losing the server after the opponents are found asks yes or no with the 100 fee taken;
        // No returns to the menu and refunds it.
        Run("wait 2");
        Assert.StartsWith(".ﺖﺴﯿﻧ ﺭﺍﺮﻗﺮﺑ ﺖﻧﺮﺘﻨﯾﺍ ﻁﺎﺒﺗﺭﺍ", Message);
        Assert.True(SubDialogueSystem.Instance.YesNoButtonsObject.activeSelf);
        Assert.Equal(Scenes.MatchMakingRoom, Scene.CurrentScene);
        Assert.Equal(200, User.MyUserData.Coin);
        Run("click SubDialogueSystem.OnClickNo", "wait 1");
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);
        Assert.Equal(300, User.MyUserData.Coin);
    }

    [Fact]
    public void BackWhileWaitingRefundsTheFee()
    {
        ToMatchMaking();
        Run("click MatchMakePage.OnBackClick", "wait 1");
        Assert.Equal(Scenes.SelectLevel, Scene.CurrentScene);
        Assert.Equal(300, User.MyUserData.Coin);
    }
}
