// Chests and items (job 14): the chests on the board, each item's effect on the player who opens it,
// the attack items' target window.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Item tests: a chest is placed one cell ahead of a player, a throw of 1 lands on it, and the test
/// checks the opener and the board once the turn has passed.
/// </summary>
public class ItemTests : BoardTest
{
    /// <summary>Sara, from the cell, opens a chest with the item on the next one; her cell once Reza's die is up.</summary>
    int Open(ItemType type, int from = 30)
    {
        // From the default cell 30 the chest is on 31; items that leave the player in place, such
        // as Energy or Trap, return 31, while moving items return where they carried her.
        Place(0, from);
        Chest(from + 1, type);
        Throw(1);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        return P(0).CellNumber;
    }

    void RezaThrows(int n = 1)
    {
        Throw(n);
        Assert.True(Until(() => Turn == "Sara" && DiceUp));
    }

    [Fact]
    public void ChestsLieOnTheBoardAndAnOpenedChestGivesItsItem()
    {
        // Set before Offline so the chests placed with the board survive.
        KeepChests = true;
        Offline("Sara", "Reza");
        // Every floor carries two to four active chests, none on cell 1 or 100, and 300 offline
        // draws never give a coin.
        foreach (var f in Environment.Instance.Floors)
            Assert.InRange(f.Cells.Count(c => c.Chest != null && c.Chest.IsActive), 2, 4);
        Assert.Null(Environment.Instance.GetCell(1).Chest);
        Assert.Null(Environment.Instance.GetCell(100).Chest);
        Assert.DoesNotContain(ItemType.Coin, Enumerable.Range(0, 300).Select(i => ItemDB.Instance.GetItem().Type));

        NoChests();
        Chest(2, ItemType.Motor);
        var chest = Environment.Instance.GetCell(2).Chest;
        // A 1 lands on the Motor chest on cell 2: the cloud shows the Motor sprite, the ride ends
        // on 5 to 8, and the chest is gone.
        Throw(1);
        Assert.True(Until(() => Core.ItemBoxCloudPool.items.Any(c => c.IsActive)));
        Assert.Same(ItemDB.Instance.GetItemWithType(ItemType.Motor).Sprite, Core.ItemBoxCloudPool.items.Single(c => c.IsActive).ItemRenderer.sprite);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.InRange(P(0).CellNumber, 5, 8);
        Assert.Null(Environment.Instance.GetCell(2).Chest);
        Assert.False(chest.IsActive);
    }

    [Fact]
    public void BalloonTeleportAndDogMoveThePlayerWithinTheirRangesAndNotPastTheEnd()
    {
        Offline("Sara", "Reza");
        Assert.InRange(Open(ItemType.Baloon), 36, 41);
        RezaThrows();
        int cell = Open(ItemType.Teleport);
        // Teleport moves 3 to 8 cells either way from 31, using only the blue portal sprite going
        // forward or only the red one going back.
        bool forward = cell > 31;
        Assert.InRange(System.Math.Abs(cell - 31), 3, 8);
        var db = ItemDB.Instance;
        var portals = Core.MyTeleportPool.items.Select(t => t.MySpriteRenderer.sprite).ToList();
        Assert.Contains(forward ? db.TeleportBlueSprtie : db.TeleportRedSprite, portals);
        Assert.DoesNotContain(forward ? db.TeleportRedSprite : db.TeleportBlueSprtie, portals);
        RezaThrows();
        // Dog sends the player back to 25–28 and leaves no chase running.
        Assert.InRange(Open(ItemType.Dog), 25, 28);
        Assert.False(P(0).IsChasingByDog);
        RezaThrows();
        // From 96 a balloon that would pass 100 leaves the player on 96.
        Assert.Equal(96, Open(ItemType.Baloon, 95));
    }

    [Fact]
    public void EnergyIceAndTrapActOnThePlayerWhoOpensThem()
    {
        Offline("Sara", "Reza");
        Assert.Equal(31, Open(ItemType.Energy));
        Assert.True(P(0).MyPlayerMovement.IsEnergic);
        RezaThrows();

        Place(0, 30);
        Chest(31, ItemType.Ice);
        Throw(1);
        Assert.True(Until(() => P(0).IsFrozen));
        Assert.True(P(0).MyPlayerSettings.Ice.activeSelf && Ui.TimerWindow.MyGameObject.activeInHierarchy);
        // Ice holds the turn: 0.5 s before IceMinTime runs out it is still the first player's
        // round; afterwards the turn passes and the ice is gone.
        Host.Run(ItemDB.Instance.IceMinTime - 0.5f);
        Assert.Equal("Sara", Turn);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.False(P(0).IsFrozen || P(0).MyPlayerSettings.Ice.activeSelf);
        RezaThrows();

        Assert.Equal(31, Open(ItemType.Trap));
        Assert.True(P(0).InTrap && P(0).MyPlayerSettings.Trap.activeSelf);
    }

    [Fact]
    public void GunAndCageHitTheChosenTargetAndWithNoTargetTheRoundEnds()
    {
        Offline("Sara", "Reza");
        // The first player moves to 2; the second is placed on 25 and throws to 26.
        Throw(1);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Place(1, 25);
        RezaThrows();

        Chest(3, ItemType.Gun);
        Throw(1);
        var window = Ui.AttackWidnow;
        Assert.True(Until(() => window.MyGameObject.activeInHierarchy));
        // With one opponent the window has a single button, and the gun sends him from 26 to 15.
        Assert.Single(window.buttons).OnClick();
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.Equal(15, P(1).CellNumber);
        Assert.Equal(1, P(1).FloorNumber);
        RezaThrows();

        Chest(4, ItemType.Cage);
        Throw(1);
        Assert.True(Until(() => window.MyGameObject.activeInHierarchy));
        window.buttons[0].OnClick();
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.True(P(1).InCage && P(1).MyPlayerSettings.Cage.activeSelf);
        RezaThrows(2);

        Chest(5, ItemType.Electric);
        Throw(1);
        // With the only opponent caged, Electric finds no target: no window opens and the round
        // simply ends.
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.False(window.MyGameObject.activeSelf);
        Assert.False(P(1).IsElectriceted);
    }

    [Fact]
    public void ElectricityGoesToAnAvailableTargetOrNoneWhenCancelled()
    {
        Offline("Sara", "Reza", "Nima");
        Throw(1);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Throw(1);
        Assert.True(Until(() => Turn == "Nima" && DiceUp));
        Throw(1);
        Assert.True(Until(() => Turn == "Sara" && DiceUp));
        P(1).GetImprisoned();

        Chest(3, ItemType.Electric);
        Throw(1);
        var window = Ui.AttackWidnow;
        Assert.True(Until(() => window.MyGameObject.activeInHierarchy));
        Host.Step();
        // Buttons follow the other players' order: after one more step the caged player's button
        // is marked unavailable, a click on it leaves the window open, and CancelAttack ends the
        // round with nobody hit.
        Assert.True(window.buttons[0].NotAvailbleObj.activeSelf);
        window.buttons[0].OnClick();
        Assert.True(window.MyGameObject.activeSelf);
        window.CancelAttack();
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        // A six frees the second player and the third moves to 4, where the first player then
        // lands from 3.
        Throw(6);
        Assert.True(Until(() => Turn == "Nima" && DiceUp));
        Throw(2);
        Assert.True(Until(() => Turn == "Sara" && DiceUp));

        Chest(4, ItemType.Electric);
        Throw(1);
        Assert.True(Until(() => window.MyGameObject.activeInHierarchy));
        // Button 1 is the third player, who is electrified with particle and timer; by his next
        // ready turn it has worn off.
        window.buttons[1].OnClick();
        Assert.True(Until(() => P(2).IsElectriceted));
        Assert.True(P(2).MyPlayerSettings.ElecticityParticle.activeSelf && Ui.TimerWindow.MyGameObject.activeInHierarchy);
        Assert.False(P(1).IsElectriceted);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Throw(1);
        Assert.True(Until(() => Turn == "Nima" && DiceUp && Dice.CanDicing));
        Assert.False(P(2).IsElectriceted);
    }

    [Fact]
    public void CoinChestsComeOnlyOnlineAndGiveTheUserCoins()
    {
        Online();
        // Online, coin items appear among the draws, and a coin chest pays between CoinMinValue
        // and CoinMaxValue without moving the user from cell 2.
        Assert.Contains(ItemType.Coin, Enumerable.Range(0, 300).Select(i => ItemDB.Instance.GetItem().Type));
        int coins = User.MyUserData.Coin;
        Chest(2, ItemType.Coin);
        Throw(1);
        Assert.True(Until(() => Ui.WaitingForPlayOthersObject.activeSelf));
        Assert.InRange(User.MyUserData.Coin - coins, ItemDB.Instance.CoinMinValue, ItemDB.Instance.CoinMaxValue);
        Assert.Equal(2, P(0).CellNumber);
    }

    [Fact]
    public void AMotorOrBalloonToTheCellThePlayerStandsOnEndsAtOnce()
    {
        Offline("Sara", "Reza");
        var m = P(0).MyPlayerMovement;
        int ended = 0;
        // Both callbacks run during the calls, before any Host step, when the target is the
        // player's own cell.
        m.GoOnMotorTo(P(0).CellNumber, Vector3.zero, () => ended++);
        m.FlyOnBaloonTo(P(0).CellNumber, Vector3.zero, () => ended++);
        Assert.Equal(2, ended);
    }

    [Fact]
    public void WithNoItemAvailableTheBoardGetsNoChests()
    {
        Offline("Sara", "Reza");
        foreach (var item in ItemDB.Instance.Items)
            item.IsAvailble = item.OnlyOnline;
        // MakeChestOnCells runs on a worker thread with a 5 s limit, so a search that never finds
        // an item fails the test instead of hanging; no chest may end up placed.
        Assert.True(System.Threading.Tasks.Task.Run(Environment.Instance.MakeChestOnCells).Wait(5000));
        Assert.DoesNotContain(Environment.Instance.Floors.SelectMany(f => f.Cells), c => c.Chest != null && c.Chest.IsActive);
    }
}
