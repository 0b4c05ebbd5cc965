/*
 * A timed dice shop window with two modes. Activate opens it for the online match flow: a purchase
 * spends coins and adds the die to the local player through CoreManager, and the close button
 * hands control back to the OnlineGamePlayUIManager parent. ActiveGameShop instead reports the
 * chosen die through the _dice callback and closes after one purchase. Both modes fill the buttons
 * with dice, hook one click handler and set a deadline in DateTime ticks that Update counts down;
 * when the deadline passes, Update calls OnGameCloseClick, and Deactive unhooks both handlers.
 */
using RTLService;
using System;
using UnityEngine;
using UnityEngine.UI;


public class UI_DiceShopWindow : WindowBase
{
    public Text TimeText;
    public GameObject ShopGameObject;
    public GameObject WaitingGameObject;
    public float MaxTime;
    public Text PlaesWaitText;
    /// <summary>
    /// Tick counts from DateTime.Now, in 100 ns units; expireTime is the deadline that Update
    /// compares against.
    /// </summary>
    private long activatedTime;
    private long expireTime;
    private OnlineGamePlayUIManager Parent;
    private Boolean isGameShop;
    public GameObject NotEnoughCoin;
    public UI_DiceShop_DiceButton[] MyButtons;
    /// <summary>
    /// Callback for the game-shop mode. It receives the bought die, or Dices[0] when the shop
    /// closes or expires without a purchase.
    /// </summary>
    private Action<DiceDB.DiceInfo> _dice;
    /// <summary>
    /// Handle to the latest waiting-dots coroutine, kept so OnCloseClick can stop it.
    /// </summary>
    private Coroutine waitForAnimation;

    public void Activate(int _expireTime, OnlineGamePlayUIManager _parent)
    {
        this.isGameShop = false;
        this.WaitingGameObject.SetActive(false);
        this.ShopGameObject.SetActive(true);
        this.Parent = _parent;
        this.MaxTime = _expireTime;
        this.activatedTime = DateTime.Now.Ticks;
        // For example, 30 seconds gives 30 × 10,000,000 = 300,000,000 ticks after activation.
        this.expireTime = this.activatedTime + _expireTime * (int)TimeSpan.TicksPerSecond;
        // Button i shows die i+1, so entry 0 of DiceDB.Instance.Dices is never offered, and Dices
        // needs at least MyButtons.Length + 1 entries.
        for (int i = 0; i < this.MyButtons.Length; i++)
        {
            this.MyButtons[i].Active(i + 1, DiceDB.Instance.Dices[i + 1]);
            // The handler is subscribed again on every activation and Deactive removes it. Each
            // Activate therefore needs a matching Deactive, or one click runs the handler more
            // than once.
            this.MyButtons[i].OnClickDice += this.UI_DiceShopWindow_OnClickDice;
        }
        base.Activate();
    }

    public void ActiveGameShop(int _expireTime, Action<DiceDB.DiceInfo> dice)
    {
        this.isGameShop = true;
        this._dice = dice;
        this.MaxTime = _expireTime;
        this.activatedTime = DateTime.Now.Ticks;
        this.expireTime = this.activatedTime + _expireTime * (int)TimeSpan.TicksPerSecond;
        this.ShopGameObject.SetActive(true);
        for (int i = 0; i < this.MyButtons.Length; i++)
        {
            this.MyButtons[i].Active(i + 1, DiceDB.Instance.Dices[i + 1]);
            this.MyButtons[i].OnClickDice += this.UI_DiceShopWindow_OnClickDice2;
        }
        base.Activate();
    }

    private void UI_DiceShopWindow_OnClickDice(int diceID)
    {
        // The free-cell check comes before the coin check, so a player with no room is never
        // charged.
        if (!CoreManager.Instance.HaveEnoughFreeCellDice())
        {
            SubDialogueSystem.Instance.ShowMessage(".ﺪﯾﺭﺍﺪﻧ ﺱﺎﺗ ىﺍﺮﺑ ﯽﻟﺎﺧ ىﺎﺟ", () => { });
        }
        else
        {
            if (MainManager.Instance.UserManager.HaveEnoughCoin(DiceDB.Instance.Dices[diceID].Price))
            {
                // The die is added only in SpendCoin's success callback; the failure callback does
                // nothing.
                MainManager.Instance.UserManager.SpendCoin(DiceDB.Instance.Dices[diceID].Price, () =>
                {
                    CoreManager.Instance.Online_LocalPlayer_AddDice(DiceDB.Instance.Dices[diceID], () => { }, () => { });
                }, () => { });
            }
            else
            {
                // With too few coins the player gets a yes/no question, and yes opens the coin
                // store.
                SubDialogueSystem.Instance.Ask(".ﺪﯾﺭﺍﺪﻧ ﯽﻓﺎﻛ ﻪﻜﺳ" + System.Environment.NewLine + "؟ﺪﯿﺘﺴﻫ ﻪﻜﺳ ﺪﯾﺮﺧ ﻪﺑ ﻞﯾﺎﻣ", () => {
                    CoreManager.Instance.ShowCoinStore();
                }, () => { });
            }
        }
    }

    /// <summary>
    /// Game-shop handler. A successful spend reports the die, hides the not-enough-coin notice and
    /// closes the window. Without enough coins it only shows that notice and leaves the shop open
    /// for another choice.
    /// </summary>
    public void UI_DiceShopWindow_OnClickDice2(int diceID)
    {
        if (MainManager.Instance.UserManager.HaveEnoughCoin(DiceDB.Instance.Dices[diceID].Price))
        {
            MainManager.Instance.UserManager.SpendCoin(DiceDB.Instance.Dices[diceID].Price, () =>
            {
                if (this._dice != null)
                {
                    this._dice(DiceDB.Instance.Dices[diceID]);
                }
                this.DeactiveNotEnoughCoin();
                this.Deactive();
            }, () => { });
        }
        else
        {
            this.ActiveNotEnoughCoin();
        }
    }

    public void ActiveNotEnoughCoin()
    {
        this.NotEnoughCoin.SetActive(true);
    }

    public void DeactiveNotEnoughCoin()
    {
        this.NotEnoughCoin.SetActive(false);
    }

    /// <summary>
    /// Closes without a purchase. In game-shop mode the callback gets Dices[0], so the caller
    /// always receives a die. Update also calls this at expiry.
    /// </summary>
    public void OnGameCloseClick()
    {
        if (this._dice != null)
        {
            this._dice(DiceDB.Instance.Dices[0]);
        }
        this.Deactive();
    }

    /// <summary>
    /// Online-mode close: stops the waiting-dots animation if one is running, then lets the parent
    /// end the shopping phase.
    /// </summary>
    public void OnCloseClick()
    {
        if (this.waitForAnimation != null)
        {
            base.StopCoroutine(this.waitForAnimation);
        }
        this.Parent.EndTimeDiceShoping();
    }

    /// <summary>
    /// Sets the waiting label to one, two and then three dots, s seconds apart. It then starts
    /// itself again so the cycle repeats until stopped, and each restart stores its handle in
    /// waitForAnimation.
    /// </summary>
    private System.Collections.IEnumerator WaitForAniamtingDots(float s)
    {
        yield return new WaitForSeconds(s);
        this.PlaesWaitText.text = ".ﻥﺎﻨﻜﯾﺯﺎﺑ ﺮﮕﯾﺩ ﺭﺎﻈﺘﻧﺍ ﺭﺩ";
        yield return new WaitForSeconds(s);
        this.PlaesWaitText.text = "..ﻥﺎﻨﻜﯾﺯﺎﺑ ﺮﮕﯾﺩ ﺭﺎﻈﺘﻧﺍ ﺭﺩ";
        yield return new WaitForSeconds(s);
        this.PlaesWaitText.text = "...ﻥﺎﻨﻜﯾﺯﺎﺑ ﺮﮕﯾﺩ ﺭﺎﻈﺘﻧﺍ ﺭﺩ";
        this.waitForAnimation = base.StartCoroutine(this.WaitForAniamtingDots(s));
    }

    private void Update()
    {
        if (DateTime.Now.Ticks >= this.expireTime)
        {
            this.OnGameCloseClick();
            Debug.Log("EndTimeDiceShoping");
        }
        else
        {
            // Both times are cut to whole seconds before subtracting. A deadline at 105.9 s and a
            // current time of 100.2 s give 105 - 100 = 5.
            int secondsLeft = (int)(this.expireTime / TimeSpan.TicksPerSecond - DateTime.Now.Ticks / TimeSpan.TicksPerSecond);
            this.TimeText.text = "ﻪﯿﻧﺎﺛ " + secondsLeft;
        }
    }

    /// <summary>
    /// Removes both handlers whichever mode was used; removing a handler that is not subscribed has
    /// no effect.
    /// </summary>
    public override void Deactive()
    {
        for (int i = 0; i < this.MyButtons.Length; i++)
        {
            this.MyButtons[i].OnClickDice -= this.UI_DiceShopWindow_OnClickDice;
            this.MyButtons[i].OnClickDice -= this.UI_DiceShopWindow_OnClickDice2;
        }
        base.Deactive();
    }
}
