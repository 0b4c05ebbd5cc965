// A game (job 11): the GamePlay scene, its board and UI built by the player's builders; the die's
// result handed in as the dice system hands it (DiceController.SendResult raises OnEndDicing).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Base for board tests: Offline and Online start a game through the menus' own calls and wait for
/// the first die, NoChests, Chest and Place set the board directly, Throw hands in a result, and
/// Until steps Host until the expected state is reached.
/// </summary>
public abstract class BoardTest : GameTest
{
    protected static CoreManager Core { get { return CoreManager.Instance; } }
    protected static DiceController Dice { get { return DiceController.Instance; } }
    /// <summary>
    /// One takes the first instance that is not a Component or is active in the hierarchy; First
    /// throws when none qualifies.
    /// </summary>
    protected static OnlineGamePlayUIManager Ui { get { return One<OnlineGamePlayUIManager>(); } }
    protected static PlayerControllerBase P(int i) { return Core.Players[i].Controller; }
    /// <summary>
    /// False before a DiceController exists; otherwise this is SystemObj's own active flag,
    /// ignoring its parents.
    /// </summary>
    protected static bool DiceUp { get { return Dice != null && Dice.SystemObj.activeSelf; } }
    /// <summary>Whose round it is offline: the name banner.</summary>
    protected static string Turn { get { return One<UI_GamePlay_Offline_Username>().TitleText.text; } }

    /// <summary>
    /// Each Host.Step counts as 0.02 s, so the default 30 allows about 1500 steps. done is checked
    /// once more after the loop, so a state reached on the last step still counts, and a timeout
    /// returns false for the caller's Assert.True.
    /// </summary>
    protected static bool Until(Func<bool> done, float max = 30)
    {
        for (int i = 0; i < max / 0.02f && !done(); i++)
            Host.Step();
        return done();
    }

    /// <summary>Leaves the chests MakeChestOnCells placed.</summary>
    protected bool KeepChests;

    /// <summary>An offline game of these local players, as the level page starts it; the chests cleared; until the first die is up.</summary>
    protected void Offline(params string[] names)
    {
        StartNamed(names[0]);
        var m = MainManager.Instance;
        m.LocalPlayersName = names;
        // Characters alternate by position: three names give 0, 1, 0.
        m.LocalPlayerCharacter = names.Select((n, i) => i % 2).ToArray();
        m.OnlinePlayers = new CoreManager.MatchPlayer[0];
        m.SelectLevelResult(0);
        Assert.True(Until(() => DiceUp));
        // Chests are cleared only once the die is up, when the game's floors and cells exist;
        // KeepChests must be set before the call to skip this.
        if (!KeepChests)
            NoChests();
    }

    /// <summary>An online game against three AI players, as match-making ends it; the chests cleared; with shop false the dice shop is closed and the first die is up.</summary>
    protected void Online(bool shop = false)
    {
        StartNamed();
        var m = MainManager.Instance;
        m.CurrentGameMode = GameMode.Online;
        m.LocalPlayerCharacter = new[] { 0 };
        // i % 2 gives the three bots characters 1, 0, 1, and Type comes from the same CharacterDB
        // entry, so the id and the type agree.
        m.OnlinePlayers = Enumerable.Range(1, 3).Select(i => new CoreManager.MatchPlayer
        {
            Name = "Bot" + i, PlayerType = PlayerType.AI, Level = 1, BackToryChracterId = i % 2,
            Type = CharacterDB.Instance.Characters[i % 2].Type
        }).ToArray();
        m.SelectedEnv = 0;
        m.EndMatchMaking();
        // An online game opens the dice shop before the first throw, so readiness is judged by
        // that window.
        Assert.True(Until(() => Core != null && Environment.Instance != null && Ui.DiceShopWindow.gameObject.activeSelf));
        Host.Run(0.2f);
        NoChests();
        if (shop)
            return;
        Ui.DiceShopWindow.OnCloseClick();
        Assert.True(Until(() => DiceUp));
    }

    /// <summary>
    /// Deactivate takes each chest off the board, and nulling Cell.Chest makes the cell read as
    /// empty to code that checks that reference.
    /// </summary>
    protected static void NoChests()
    {
        foreach (var f in Environment.Instance.Floors)
            foreach (var c in f.Cells)
                if (c.Chest != null)
                {
                    c.Chest.Deactivate();
                    c.Chest = null;
                }
    }

    /// <summary>A chest with that item on the cell, as MakeChestOnCells places one.</summary>
    protected static void Chest(int cell, ItemType type)
    {
        // The chest comes from the core's pool and sits at the cell's position shifted by
        // OffsetOfMakeChest; linking it replaces any Chest reference the cell had.
        var c = Core.MyChestPool.GetFreeItem();
        var at = Environment.Instance.GetCell(cell);
        c.Initialize(ItemDB.Instance.GetItemWithType(type), at.MyTransform.position + Environment.Instance.OffsetOfMakeChest);
        c.Activate();
        at.Chest = c;
    }

    /// <summary>Stands player i on the cell.</summary>
    protected static void Place(int i, int cell)
    {
        // Both cellNumber and TargetCellNumber become the cell, leaving no pending move; the
        // transform jumps to the cell plus the player's offset there, with no walk and no change
        // of turn.
        var m = P(i).MyPlayerMovement;
        m.floorNumber = Environment.Instance.GetFloorNumber(cell);
        m.cellNumber = cell;
        m.TargetCellNumber = cell;
        P(i).MyPlayerSettings.MyTransform.position = m.GetVectorWitchZ(Environment.Instance.GetCell(cell).MyTransform.position) + P(i).GetAvailbeOffset(cell);
    }

    /// <summary>Waits for the die to be up and ready and gives its result.</summary>
    protected static void Throw(int n)
    {
        // Waits up to 30 s for the die to be shown and accepting a throw, then hands in n as if
        // the die had landed on it.
        Assert.True(Until(() => DiceUp && Dice.CanDicing), "no die up");
        Dice.SendResult(n);
    }
}

public class GameFlowTests : BoardTest
{
    [Fact]
    public void OfflineGameWalksInTakesTurnsFinishesAndGoesBackToTheMenu()
    {
        Offline("Sara", "Reza");
        Assert.Equal(new[] { 1, 1 }, new[] { P(0).CellNumber, P(1).CellNumber });
        Assert.True(Ui.RadarWindow.gameObject.activeSelf);
        Assert.Equal("Sara", Turn);
        var over = One<UI_GamePlay_OfflineGameOver>();
        // Taken before play, so the last assertion shows the window was hidden from the start.
        bool hiddenInPlay = !over.MyGameObject.activeInHierarchy;

        Place(0, 8);
        // From cell 8 a five lands on 13, still on floor 1.
        Throw(5);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.Equal(13, P(0).CellNumber);
        Assert.Equal(1, P(0).FloorNumber);
        Assert.Equal("5", Ui.ShowDiceResultText.text);

        Throw(2);
        Assert.True(Until(() => Turn == "Sara" && DiceUp));
        Assert.Equal(3, P(1).CellNumber);

        Place(0, 97);
        // 97 + 3 reaches 100; with one player left the game ends, and the unused third rank slot
        // stays hidden.
        Throw(3);
        Assert.True(Until(() => Core.GameOver));
        Assert.True(over.MyGameObject.activeInHierarchy);
        Assert.Equal(new[] { "Sara", "Reza" }, over.Names.Take(2).Select(t => t.text));
        Assert.False(over.Ranks[2].activeSelf);

        over.OnClickClose();
        Run("wait 1", "click OtherGamesSceneController.GoBackButton_Click");
        Assert.True(Until(() => Scene.CurrentScene == Scenes.MainMenu && MainMenuBase.Instance != null));
        Assert.True(hiddenInPlay, "the offline game-over window is on screen from the start");
    }

    [Fact]
    public void FromTheLastCellsTheNeededNumberShowsAndAnOvershootEndsTheRoundInPlace()
    {
        Offline("Sara", "Reza");
        // From 96 the second player needs 100 − 96 = 4, which shows when his turn starts.
        Place(1, 96);
        Throw(2);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.True(Ui.MustHaveNumberObject.activeSelf);
        Assert.Contains("4", Ui.MustHaveNumberText.text);

        // 96 + 6 overshoots: the dialogue names the 4, and after OK the turn passes with him still
        // on 96.
        Throw(6);
        var dialog = SubDialogueSystem.Instance;
        Assert.True(Until(() => dialog.MyGameObject.activeSelf));
        Assert.Contains("4", dialog.MessageText.text);
        Assert.False(Ui.MustHaveNumberObject.activeSelf);
        dialog.OnClickOk();
        Assert.True(Until(() => Turn == "Sara" && DiceUp));
        Assert.Equal(96, P(1).CellNumber);
        Assert.False(Core.Players[1].IsWin);
    }

    [Fact]
    public void ASixLeavesATrapOrACageAnyOtherNumberEndsTheRoundInPlace()
    {
        Offline("Sara", "Reza");
        P(0).InTrap = true;
        P(1).GetImprisoned();
        // A five leaves the trapped first player on cell 1; the caged second player's turn then
        // shows the must-have-six page.
        Throw(5);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.Equal(1, P(0).CellNumber);
        Assert.True(Ui.MustHaveSixPage.activeSelf);
        Assert.True(Dice.DiceShopTutorialObject.activeSelf);

        // A six frees each of them without moving them, so both stay on cell 1.
        Throw(6);
        Assert.True(Until(() => Turn == "Sara" && DiceUp));
        Assert.False(P(1).InCage || P(1).MyPlayerSettings.Cage.activeSelf);
        Assert.Equal(1, P(1).CellNumber);
        Throw(6);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.False(P(0).InTrap);
        Assert.Equal(1, P(0).CellNumber);
        Assert.False(Ui.MustHaveSixPage.activeSelf);

        Throw(2);
        Assert.True(Until(() => Turn == "Sara" && DiceUp));
        Assert.Equal(3, P(1).CellNumber);
    }

    [Fact]
    public void RoundEndsFromAnotherPlayerOrBeforeTheThrowAreIgnored()
    {
        Offline("Sara", "Reza");
        // An end-of-round from the player out of turn and one from the current player before
        // throwing change nothing: after 3 s it is still the first player's turn, and a 1 moves
        // her from 1 to 2.
        P(1).Call_EndRound_Event(P(1));
        P(0).Call_EndRound_Event(P(0));
        Host.Run(3);
        Assert.Equal("Sara", Turn);
        Throw(1);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.Equal(2, P(0).CellNumber);
    }

    [Fact]
    public void RoundsSkipWinnersWhileTheRadarAndTheRanksFollowTheFinishingOrder()
    {
        Offline("Sara", "Reza", "Nima");
        Place(0, 97);
        // The first player finishes with rank 1, but with two left the game goes on and her turns
        // are skipped: after the third player the second plays again.
        Throw(3);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.Equal(1, Core.Players[0].Rank);
        Assert.False(Core.GameOver);
        Throw(1);
        Assert.True(Until(() => Turn == "Nima" && DiceUp));
        Throw(4);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        var radar = Ui.RadarWindow.PlayersThing;
        // StateNumber ranks by standing: the winner 1, the third player on cell 5 second, the
        // second player on cell 2 third; only the winner has a tick.
        Assert.Equal(new[] { 1, 3, 2 }, radar.Select(t => t.StateNumber));
        Assert.Equal(new[] { true, false, false }, radar.Select(t => t.TickImage.activeSelf));

        Place(2, 98);
        // The second player moves to 3, then the third goes 98 + 2 = 100; the game ends ranked by
        // finishing order with the unfinished player last.
        Throw(1);
        Assert.True(Until(() => Turn == "Nima" && DiceUp));
        Throw(2);
        Assert.True(Until(() => Core.GameOver));
        Assert.Equal(new[] { "Sara", "Nima", "Reza" }, One<UI_GamePlay_OfflineGameOver>().Names.Take(3).Select(t => t.text));
        Assert.Equal(new[] { 1, 3, 2 }, radar.Select(t => t.StateNumber));
    }

    [Fact]
    public void OnlineGameEndsWhenTheUserFinishesWithRankTimeCoinRewardAndXp()
    {
        Online();
        P(1).PlayerDices[0] = DiceDB.Instance.Dices[1];
        Place(1, 94);
        int coins = User.MyUserData.Coin, xp = User.MyUserData.Xp;
        Throw(1);
        // Another player's win doesn't end an online game; it ends when the local user reaches 100
        // from 98.
        Assert.True(Until(() => Core.Players[1].IsWin));
        Assert.False(Core.GameOver);
        Place(0, 98);
        Throw(2);
        var over = Ui.GameOverWindow;
        Assert.True(Until(() => Core.GameOver));
        Assert.True(over.MyGameObject.activeInHierarchy);
        Assert.Equal(2, Core.Players[0].Rank);
        // RnkTxt index 1 matches rank 2, and that rank shows the end title, not the cup.
        Assert.StartsWith(over.RnkTxt[1], over.RankText.text);
        Assert.True(over.EndTitleObject.activeSelf && !over.CupObject.activeSelf);
        Assert.Contains("100", over.CoinText.text);
        Assert.Matches(@"\d+", over.TimeText.text);
        // That finish pays 100 coins and 25 XP.
        Assert.Equal(coins + 100, User.MyUserData.Coin);
        Assert.Equal(xp + 25, User.MyUserData.Xp);
        Assert.False(DiceUp);

        over.OnClickOk();
        Assert.True(Until(() => Scene.CurrentScene == Scenes.AdScene));
    }

    [Fact]
    public void KeysPressedInPlayMoveNoPlayer()
    {
        Offline("Sara", "Reza");
        // Keys and 3 s of waiting move neither player off cell 1.
        Run("key Space", "key B", "key M", "wait 3");
        Assert.Equal(new[] { 1, 1 }, new[] { P(0).CellNumber, P(1).CellNumber });
    }
}
