// AI opponents (job 15): their turns online, their speech with emoji on the radar, their attack
// items' target and the six they need in a trap or cage.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Seats 1 to 3 are AI players on the online board, as the loop in the first test and the cast to
/// AIPlayerController in the last test rely on.
/// </summary>
public class AITests : BoardTest
{
    [Fact]
    public void AIPlayersTakeTheirTurnsAndSpeakWithEmojiOnTheRadar()
    {
        Online();
        Throw(2);
        Assert.True(Until(() => Ui.WaitingForPlayOthersObject.activeSelf));
        Assert.Contains("Bot1", Ui.WaitingForPlayOthersObject.GetComponentInChildren<UnityEngine.UI.Text>().text);
        Assert.True(Until(() => DiceUp));
        Assert.False(Ui.WaitingForPlayOthersObject.activeSelf);
        // Each AI starts on cell 1 and walks exactly its throw, so a throw of 4 must leave it on
        // cell 5.
        for (int i = 1; i < 4; i++)
        {
            Assert.InRange(P(i).LastDiceResultNumber, 1, 6);
            Assert.Equal(1 + P(i).LastDiceResultNumber, P(i).CellNumber);
        }

        var thing = Ui.RadarWindow.PlayersThing[2];
        var laugh = Core.EmojiSprites[(int)CharacterAudioState.Laugh];
        // Speech is asked for again every 3 seconds of host time, at most 40 times, and the loop
        // ends as soon as seat 2's radar entry shows the laugh sprite.
        for (int i = 0; i < 40 && !(thing.EmojiObj.activeSelf && thing.EmojiImage.sprite == laugh); i++)
        {
            P(2).PlayDialogue(CharacterAudioState.Laugh);
            Host.Run(3);
        }
        Assert.True(thing.EmojiObj.activeSelf && thing.EmojiImage.sprite == laugh);
    }

    [Fact]
    public void AnAIShootsTheOnlyPlayerItCanHit()
    {
        Online();
        Place(0, 25);
        Throw(1);
        P(1).PlayerDices[0] = DiceDB.Instance.Dices[1];
        // With the human on cell 25, the AI on cell 10 and a gun chest on cell 16, the test passes
        // when the human ends on cell 15 of floor 1 and the die comes back to the user.
        Place(1, 10);
        Chest(16, ItemType.Gun);
        Assert.True(Until(() => P(0).CellNumber == 15));
        Assert.Equal(1, P(0).FloorNumber);
        Assert.True(Until(() => DiceUp));
    }

    [Fact]
    public void AnAIInATrapOrCageLeavesOnlyWithASix()
    {
        Online();
        P(1).PlayerDices[0] = DiceDB.Instance.Dices[4];
        P(1).InTrap = true;
        P(2).PlayerDices[0] = DiceDB.Instance.Dices[1];
        P(2).GetImprisoned();
        Throw(1);
        // Waiting for seat 3's throw means seats 1 and 2 have both had their turns before the
        // checks.
        Assert.True(Until(() => P(3).LastDiceResultNumber > 0 && DiceUp));
        Assert.True(P(1).InTrap);
        Assert.False(P(2).InCage);
        // Seat 2 is out of the cage but, like the trapped seat 1, has not left cell 1.
        Assert.Equal(new[] { 1, 1 }, new[] { P(1).CellNumber, P(2).CellNumber });
    }

    [Fact]
    public void AnAIHitWhileWalkingWalksOnAndADogChaseStopsOnTheFirstCell()
    {
        Online();
        Throw(2);
        var ai = (AIPlayerController)P(1);
        Assert.True(Until(() => ai.IsWalking));
        bool hit = false;
        // The callback must run before GetHitByBullet returns, since hit is checked on the very
        // next line, while the walk still ends on 1 plus the throw.
        ai.GetHitByBullet(() => hit = true);
        Assert.True(hit);
        Assert.True(Until(() => !ai.IsWalking));
        Assert.Equal(1 + ai.LastDiceResultNumber, ai.CellNumber);
        Assert.True(Until(() => DiceUp));

        var first = Environment.Instance.GetCell(1);
        // Every pose of cell 1's offset is shifted one unit right, so the position check below can
        // only pass if that offset is applied.
        first.Offset = new CellBase.OffsetClass { poses = first.Offset.poses.Select(o => o + Vector3.right).ToArray() };
        // The human in seat 0 and the AI in seat 1 are both chased from cell 3.
        foreach (var i in new[] { 0, 1 })
        {
            Place(i, 3);
            bool ended = false;
            // A chase of -5 from cell 3 would reach -2; the player must instead stop on cell 1.
            P(i).ChaseByDog(-5, () => ended = true);
            Assert.True(Until(() => ended));
            Assert.Equal(1, P(i).CellNumber);
            Assert.True(Vector3.Distance(P(i).MyPlayerMovement.GetVectorWitchZ(first.MyTransform.position) + P(i).GetAvailbeOffset(1), P(i).MyPlayerSettings.MyTransform.position) < 0.01f);
        }
    }
}
