/*
 * Checks the coin board and store: the shown balance, a pack list matching CoinDB, an unpaid
 * purchase that fails and leaves the balance, and hiding the board.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinTests : GameTest
{
    [Fact]
    public void BoardShowsCoinsStoreListsPacksUnpaidBuyFails()
    {
        StartNamed();
        var coins = CoinSystem.Instance;
        Assert.Equal("300", coins.CoinBoard.CoinText.text);
        // A second store click leaves the store open instead of closing it.
        Run("click CoinSystem.OnClickStore", "click CoinSystem.OnClickStore");
        Assert.True(coins.StoreGameObject.activeSelf);
        // Only buttons active in the hierarchy are counted, so the list is compared with the shown
        // packs alone.
        var packs = Host.All<UI_CoinStore_CoinButton>().Where(b => b.gameObject.activeInHierarchy).ToList();
        Assert.Equal(CoinDB.Instance.Coins.Select(c => c.FarsiName), packs.Select(p => p.MyTitleText.text));
        Assert.Equal("1,500", packs[1].MyCoinText.text);
        Assert.Equal(Farsi.Fix("* تومان").Replace("*", "5,000"), packs[1].MyPriceText.text);

        Run("click UI_CoinStore_CoinButton[1].OnClick");
        Assert.StartsWith(".ﺪﻣﺁ ﺩﻮﺟﻮﺑ ﯽﻠﻜﺸﻣ ﺪﯾﺮﺧ ﻡﺎﮕﻨﻫ ﺭﺩ", Message);
        Run("click SubDialogueSystem.OnClickOk", "click CoinSystem.OnClickClose");
        // The failed purchase leaves the starting 300 coins.
        Assert.Equal(300, User.MyUserData.Coin);
        Assert.False(coins.StoreGameObject.activeSelf);

        // hidden (as match-making hides it): the board and an open store go
        Run("click CoinSystem.OnClickStore", "click CoinSystem.ChangeCoinState Hidden", "wait 0.5");
        Assert.True(coins.BoardAnimator.GetBool("Hide"));
        Assert.False(coins.StoreGameObject.activeSelf);
        Run("click CoinSystem.ChangeCoinState Availble");
        Assert.False(coins.BoardAnimator.GetBool("Hide"));
    }
}
