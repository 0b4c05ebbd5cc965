/*
 * One shop button. Active fills it with a die's sprite, name and comma-formatted price and
 * remembers the die id. OnClick then raises OnClickDice with that id for the window that
 * subscribed.
 */
using RTLService;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_DiceShop_DiceButton : MonoBehaviour
{
    public GameObject MyGameObject;
    public RectTransform MyRectTransform;
    public Image MyAvatar;
    public Text MyTitileText;
    public Text MyPriceText;
    public int Id;

    public event Action<int> OnClickDice;

    public void Active(int id, DiceDB.DiceInfo diceInfo)
    {
        this.Id = id;
        this.MyAvatar.sprite = diceInfo.ShowSprite;
        this.MyTitileText.text = diceInfo.FarsiName;
        this.MyPriceText.text = "ﻪﻜﺳ " + MathHelper.GetStringWithComma(diceInfo.Price);
        this.MyGameObject.SetActive(true);
    }

    public void OnClick()
    {
        // With no subscriber the click is ignored.
        if (this.OnClickDice == null)
            return;
        this.OnClickDice(this.Id);
    }
}
