/*
 * Level selection: a click or a swipe makes a level button big, select takes that level's online
 * fee from the user's coins and opens match-making, too few coins open the store instead, and back
 * returns to character selection.
 */
using UnityEngine;
using Xunit;

public class LevelSelectTests : GameTest
{
    [Fact]
    public void BrowsesAndTakesTheOnlineEntryFee()
    {
        ToSelectLevel();
        var sl = One<UI_Menu_SelectLevel>();
        Assert.Equal(3, sl.MyLvelsButtons.Length);
        // The second level costs 250, so the starting 300 coins drop to 50 and SelectedEnv becomes
        // its index 1.
        Assert.Equal("250", sl.MyLvelsButtons[1].EntryCoinText.text);
        Assert.True(sl.MyLvelsButtons[1].OnlineCoin.activeSelf);
        sl.MyLvelsButtons[1].OnClick();
        Run("wait 1");
        Assert.Equal(Ui_Menu_SelectLevel_Button.state.big, sl.MyLvelsButtons[1].CurrentState);
        Run("click UI_Menu_SelectLevel.OnSelectClick", "wait 1");
        Assert.Equal("50", CoinSystem.Instance.CoinBoard.CoinText.text);
        Assert.Equal(Scenes.MatchMakingRoom, Scene.CurrentScene);
        Assert.Equal(1, MainManager.Instance.SelectedEnv);
    }

    [Fact]
    public void ASwipeBrowsesTooFewCoinsOpenTheStoreAndBackGoesToCharacters()
    {
        ToSelectLevel();
        // Dragging 160 px left brings the third level forward; its fee is more than the 300 coins,
        // so the store opens and nothing is taken.
        Run("mouse down 640 360", "mouse drag 480 360", "mouse up 480 360", "wait 1");
        Assert.Equal(Ui_Menu_SelectLevel_Button.state.big, One<UI_Menu_SelectLevel>().MyLvelsButtons[2].CurrentState);
        Run("click UI_Menu_SelectLevel.OnSelectClick", "wait 1");
        Assert.True(CoinSystem.Instance.StoreGameObject.activeSelf);
        Assert.Equal(300, User.MyUserData.Coin);
        Assert.Equal(Scenes.SelectLevel, Scene.CurrentScene);
        var sl = One<UI_Menu_SelectLevel>();
        sl.MyLvelsButtons[0].Init(sl.ContentRect, new Vector3(10, 20, 0), 0);
        Assert.Equal(new Vector2(10, 20), sl.MyLvelsButtons[0].MyRect.anchoredPosition);
        Run("click UI_Menu_SelectLevel.OnBackClick", "wait 1");
        Assert.Equal(Scenes.SelectCharacter, Scene.CurrentScene);
    }
}
