/*
 * LevelManager raises the user's level as XP reaches 10, 30 and 60, announcing each rise, and the
 * gameplay XP page counts up to the new level and fills its bar.
 */
using System.Collections.Generic;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void XpRaisesTheLevelAtTriangularThresholds()
    {
        StartNamed();
        var levels = LevelManager.Instance;
        var events = new List<(int, int, int, int)>();
        levels.OnFinishLevelEvent += (a, b, c, d) => events.Add((a, b, c, d));
        // 9 stays at level 1 and 10 reaches 2; one event is raised per AddXp that lifts the level,
        // even when it jumps two levels.
        levels.AddXp(9);
        Assert.Equal(1, User.MyUserData.Level);
        levels.AddXp(1);
        Assert.Equal(2, User.MyUserData.Level);
        levels.AddXp(50); // 60: past 30, at 60
        Assert.Equal(4, User.MyUserData.Level);
        levels.AddXp(39);
        Assert.Equal(4, User.MyUserData.Level);
        Assert.Equal(new[] { (1, 2, 10, 10), (2, 4, 50, 50) }, events);
    }

    [Fact]
    public void XpPageShowsTheNewLevelAndFillsTheBar()
    {
        StartOffline();
        var page = One<OnlineGamePlayUIManager>().MyXpPage;
        LevelManager.Instance.AddXp(35);
        Assert.True(page.MyGAMEobject.activeSelf);
        Assert.Equal("1", page.DiceText.text);
        Assert.Equal(30, page.XpSlider.maxValue);
        Run("wait 0.3");
        Assert.Equal("3", page.DiceText.text);
        Run("wait 1.5");
        Assert.Equal(30, page.XpSlider.value, 0.1); // 35 past level 1 of the 30 to level 3: full
        page.OnClick();
        Assert.False(page.MyGAMEobject.activeSelf);
    }
}
