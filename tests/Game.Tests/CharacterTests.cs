/*
 * Walks the character-selection scene reached from the main menu: browsing by icon or by swipe,
 * buying with coins or with cash, and selecting a character for the next scene.
 */
using UnityEngine;
using Xunit;

public class CharacterTests : GameTest
{
    static CharacterDB.CharacterClass Character(int i) { return CharacterDB.Instance.Characters[i]; }

    /// <summary>
    /// Clicks the first main-menu option and checks the SelectCharacter scene is loaded before
    /// handing back its controller.
    /// </summary>
    UI_Menu_SelectCharacter Online()
    {
        StartNamed();
        Run("click MainMenuBase.OnClickOn 0", "wait 1");
        Assert.Equal(Scenes.SelectCharacter, Scene.CurrentScene);
        return One<UI_Menu_SelectCharacter>();
    }

    [Fact]
    public void BrowsesBuysWithCoinsTooFewOpenTheStoreAndSelects()
    {
        var sc = Online();
        Assert.False(sc.OfflinPlaeyrUsername.activeSelf);
        Assert.Equal(Character(0).FarsiName, sc.MyTitleText.text);
        Run("click UI_Menu_SelectCharacter_IconesPrefab[2].OnClick", "wait 0.5");
        Assert.Equal(Character(2).FarsiName, sc.MyTitleText.text);
        Assert.Equal("500", sc.CharacterPriceText.text);
        Assert.True(sc.CharacterPriceObj.activeSelf && sc.CoinObject.activeSelf && !sc.TomanObject.activeSelf);

        Run("click UI_Menu_SelectCharacter.OnClickPurchase");
        Assert.True(CoinSystem.Instance.StoreGameObject.activeSelf);
        Assert.False(Character(2).IsPurchased);
        // The user starts with 300 coins against a price of 500, so the purchase opens the store
        // and takes nothing.
        Assert.Equal(300, User.MyUserData.Coin);

        Run("click CoinSystem.OnClickClose");
        // 300 plus 200 meets the price of 500 exactly, so the buy below leaves the board at 0.
        User.AddCoin(200);
        Run("click UI_Menu_SelectCharacter.OnClickPurchase", "wait 0.2");
        Assert.True(Character(2).IsPurchased);
        Assert.Equal("0", CoinSystem.Instance.CoinBoard.CoinText.text);
        Assert.False(sc.CharacterPriceObj.activeSelf);
        // A purchase click on an owned character selects it and moves on to SelectLevel, saving it
        // as the last used.
        Run("click UI_Menu_SelectCharacter.OnClickPurchase", "wait 1");
        Assert.Equal(Scenes.SelectLevel, Scene.CurrentScene);
        Assert.Equal(2, MainManager.Instance.LocalPlayerCharacter[0]);
        Assert.Equal(2, User.MyUserData.LastChracterUsed);
    }

    [Fact]
    public void CashCharacterGoesToBillingUnpaidAndBackLeaves()
    {
        var sc = Online();
        Run("click UI_Menu_SelectCharacter_IconesPrefab[4].OnClick", "wait 0.5");
        Assert.True(sc.TomanObject.activeSelf && !sc.CoinObject.activeSelf);
        Run("click UI_Menu_SelectCharacter.OnClickPurchase");
        Assert.StartsWith(".ﺪﺷ ﻪﺟﺍﻮﻣ ﻞﻜﺸﻣ ﺎﺑ ﺎﻤﺷ ﺪﯾﺮﺧ", Message);
        Assert.False(Character(4).IsPurchased);
        // Run hands back the host's reply; it must begin with the no-method error.
        Assert.StartsWith("Error: no method", Run("click MainManager.SelectCharacterResult 4"));
        Run("click SubDialogueSystem.OnClickOk", "click UI_Menu_SelectCharacter.OnBackClick", "wait 1");
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);
    }

    [Fact]
    public void ASwipeMovesTheListAndTheReleaseSnapsToTheNearestCharacter()
    {
        var sc = Online();
        // The drag runs from x 640 to -110, 750 pixels left, and the content moves with it: -3
        // times 270 plus 60 is -750.
        Run("wait 0.5", "mouse down 640 360", "mouse drag -110 360", "wait 0.1");
        Assert.Equal(-3 * 270 + 60, sc.ContentRect.anchoredPosition.x, 0.5);
        // On release the content snaps to the nearest multiple of 270: -750 is 2.78 steps, which
        // rounds to 3, so -810 and character 3.
        Run("mouse up -110 360", "wait 0.5");
        Assert.Equal(-3 * 270, sc.ContentRect.anchoredPosition.x, 0.5);
        Assert.Equal(Character(3).FarsiName, sc.MyTitleText.text);
    }
}
