/*
 * One coin pack in the coin store: its picture, name, coins and price; a click buys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CoinStore_CoinButton : MonoBehaviour
{
    public RectTransform MyRectTransform;
    public Image MyImage;
    public Text MyTitleText;
    public Text MyCoinText;
    public Text MyPriceText;
    public int Id;

    public void Active(int id, CoinDB.CoinClass coin)
    {
        Id = id;
        MyImage.sprite = coin.StoreSprite;
        MyTitleText.text = coin.FarsiName;
        MyCoinText.text = MathHelper.GetStringWithComma(coin.GET_VALUE);
        MyPriceText.text = Farsi.Fix("* تومان").Replace("*", MathHelper.GetStringWithComma(coin.GET_PRICE));
    }

    public void OnClick()
    {
        CoinSystem.Instance.BuyCoin(Id);
    }
}
