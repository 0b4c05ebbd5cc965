/*
 * Central coin UI controller, reached through a static Instance set in Awake. It listens to the
 * user manager's coin-change event to refresh the board, shows or hides the board and store
 * through animator bools, and opens the store panel on demand. A purchase maps a CoinDB entry to
 * an in-app purchase item by matching the Cafe Bazaar key and starts it. On success it looks the
 * item back up and credits its coin value through the confirmation message's callback. Debug
 * builds add keyboard shortcuts that add or spend coins.
 */
using UnityEngine;
using System;

public class CoinSystem : MonoBehaviour
{
    public enum CoinSystemState
    {
        Availble, Hidden
    }
    /// <summary>
    /// Set in Awake, so if several instances exist, the last one to wake wins.
    /// </summary>
    static CoinSystem _Refrence = null;
    public static CoinSystem Instance
    {
        get
        {
            return _Refrence;
        }
    }
    public CoinSystemState CurrentCoinSystem;

    public UI_CoinBoard CoinBoard;
    public UI_CoinStore MyCoinStore;

    public Animator BoardAnimator;
    public Animator StoreAnimator;

    public GameObject StoreGameObject;

    void Awake()
    {
        _Refrence = this;
    }
    void Start()
    {
        // Subscribing in Start relies on MainManager.Instance and its UserManager already existing
        // by then.
        MainManager.Instance.UserManager.OnChangeCoinEvent += UserManager_OnChangeCoinEvent;
    }

    void UserManager_OnChangeCoinEvent(int currentCoin, UserManager.CoinChangeState state)
    {
        CoinBoard.Refresh(currentCoin, state);
    }

    public void ChangeCoinState(CoinSystemState state)
    {
        // A repeated call with the current state does nothing, so the animators are not
        // re-triggered.
        if (state == this.CurrentCoinSystem)
            return;
        this.CurrentCoinSystem = state;
        switch (state)
        {
            case CoinSystemState.Availble:
                BoardAnimator.SetBool("Hide", false);
                break;
            // Hiding closes both the board and the store; becoming available again shows only the
            // board, and the store stays hidden until it is opened.
            case CoinSystemState.Hidden:
                BoardAnimator.SetBool("Hide", true);
                StoreAnimator.SetBool("Hide", true);
                break;
            default:
                break;
        }
    }

    public void OnClickStore()
    {
        // Init runs only when the store goes from inactive to active, so extra clicks while it is
        // open do not reinitialise it.
        if (StoreGameObject.activeSelf == false)
        {
            StoreGameObject.SetActive(true);
            MyCoinStore.Init();
        }
    }
    public void OnClickClose()
    {
        StoreGameObject.SetActive(false);
    }

    public void OnEndAnimationHide()
    {
        this.StoreGameObject.SetActive(false);
    }

    /// <summary>
    /// id indexes CoinDB.Instance.Coins. The loop keeps the last matching purchase item, so with
    /// duplicate keys the later item is bought.
    /// </summary>
    public void BuyCoin(int id)
    {
        int indexPurchaseCodingBazzarData = -1;
        for (int i = 0; i < InAppPurchases.Instance.items.Length; i++)
        {
            if (InAppPurchases.Instance.items[i].id == CoinDB.Instance.Coins[id].CafeBazaarKey)
            {
                indexPurchaseCodingBazzarData = i;
            }
        }

        // With no matching item the purchase is never started and only an error is logged.
        if (indexPurchaseCodingBazzarData == -1)
            Debug.LogError("Cafe Bazzar Purchase coin not have key - " + id + " - " + CoinDB.Instance.Coins[id].CafeBazaarKey);
        else
        {
            InAppPurchases.Instance.Buy(indexPurchaseCodingBazzarData, OnCoinBuyResult);
        }
    }

    /// <summary>
    /// index is the purchase item index passed to Buy, and it is mapped back to the first CoinDB
    /// entry with the same key.
    /// </summary>
    void OnCoinBuyResult(int index, bool successful, string desc)
    {
        Debug.Log(index + ":" + successful + ":" + desc);
        if (successful)
        {
            MainManager.Instance.DeactiveAdad();
            int cointIndex = -1;
            for (int i = 0; i < CoinDB.Instance.Coins.Length; i++)
            {
                if (CoinDB.Instance.Coins[i].CafeBazaarKey == InAppPurchases.Instance.items[index].id)
                {
                    cointIndex = i;
                    break;
                }
            }
            if (cointIndex != -1)
                SubDialogueSystem.Instance.ShowMessage(".ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ ﺎﻤﺷ ﺪﯾﺮﺧ", () =>
                {
                    // Coins are added inside the message callback, so the credit happens when
                    // SubDialogueSystem invokes it, not immediately.
                    MainManager.Instance.UserManager.AddCoin(CoinDB.Instance.Coins[cointIndex].GET_VALUE);
                });
            else
                Debug.LogError("Purchase error -" + index);
        }
        else
        {
            SubDialogueSystem.Instance.ShowMessage(".ﺪﻣﺁ ﺩﻮﺟﻮﺑ ﯽﻠﻜﺸﻣ ﺪﯾﺮﺧ ﻡﺎﮕﻨﻫ ﺭﺩ" + System.Environment.NewLine + ".ﺪﯿﻨﻛ ﺵﻼﺗ ﻩﺭﺎﺑﻭﺩ", () =>
            {
            });
        }
    }

    void Update()
    {
        // These shortcuts work only in development builds: Q adds 10000 coins, and W spends 10000
        // with empty success and failure callbacks.
        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                MainManager.Instance.UserManager.AddCoin(10000);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                MainManager.Instance.UserManager.SpendCoin(10000, () =>
                {
                }, () =>
                {
                });
            }
        }
    }
}
