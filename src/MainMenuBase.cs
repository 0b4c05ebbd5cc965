/*
 * Drives the main menu: on Start it picks the online or offline panel, may open the username
 * window or a staged rating prompt, and subscribes to Phone.OnCollected so collected items update
 * the user data. Most buttons read shared state on MainManager.Instance, mainly the connection
 * state, FreeOfflineCount and MyUserData.OfflinePurchase. They compare the free count against
 * FreeOfflineCountCFanPlay to decide whether offline play is allowed. Buying offline access goes
 * through InAppPurchases, and its result callback sets the purchase flag and redraws the offline
 * board. Awake publishes the component through Instance; OnDisable clears it and drops the phone
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using SytaVel;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainMenuBase : MonoBehaviour
{
    public Button OnlineButton;
    public Animator MyAnimator;
    public UsernameWindow UsernameWindow;
    public GameObject Manu, OnlineMode, OfflineMode,
    PlayOfflineBoardCount, PageOfflineLimit, PageLimitNotText, PageLimitAlertText;
    public Text OfflineGameCountText;
    public UI_MainMenu_Settings MySettings;
    public Text PriceText;
    public int Price;
    /// <summary>
    /// Number of free offline games allowed before a purchase is needed, held as an ObscuredInt
    /// from the anti-cheat library.
    /// </summary>
    public ObscuredInt FreeOfflineCountCFanPlay = 5;
    /// <summary>
    /// Must equal the id of one InAppPurchases item, because BuyOffline finds the item to buy by
    /// this id.
    /// </summary>
    public string OfflineBuyBazaarKey;

    #region singleton
    static MainMenuBase _refrence = null;

    /// <summary>
    /// Null before Awake runs and again after OnDisable, so callers cannot rely on it being set.
    /// </summary>
    public static MainMenuBase Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion

    #region mono
    void Awake()
    {
        _refrence = this;
    }

    void OnDisable()
    {
        _refrence = null;
        Phone.OnCollected -= Phone_OnCollected;
    }
    #endregion

    /// <summary>
    /// Persisted stage of the rating prompt, from 0 to 4, advanced by Start each time a prompt is
    /// shown.
    /// </summary>
    public int RatePageValueaa
    {
        get
        {
            return PlayerData.GetInt("RatePageValueaa", 0);
        }
        set
        {
            PlayerData.SetInt("RatePageValueaa", value);
        }
    }

    /// <summary>
    /// Persisted under the key Rated; once it reads true, Start shows no more rating prompts.
    /// </summary>
    public bool Rated
    {
        get
        {
            return PlayerData.GetInt("Rated", 0) == 1;
        }
        set
        {
            PlayerData.SetInt("Rated", 1);
        }
    }

    void Start()
    {
        RfershMenu();
        // A name of none, in any letter case, means no username was chosen yet. The username
        // window then takes priority, and no rating prompt is shown on this launch.
        if (MainManager.Instance.UserManager.MyUserData.Name.ToLower() == "none")
        {
            UsernameWindow.Activate();
        }
        else if (MainManager.Instance.UserManager.TotalPlayingTime > 1800 && RatePageValueaa == 0 && !Rated)
        {
            // Prompts are staged by TotalPlayingTime thresholds of 1800, 3600, 7200 and 18000, and
            // each needs the previous stage. The else-if chain shows at most one per Start: with a
            // time of 4000 and stage 0, the first prompt shows now and the second on the next
            // Start.
            ShowRatePage();
            RatePageValueaa = 1;
        }
        else if (MainManager.Instance.UserManager.TotalPlayingTime > 1800 * 2 && RatePageValueaa == 1 && !Rated)
        {
            ShowRatePage();
            RatePageValueaa = 2;
        }
        else if (MainManager.Instance.UserManager.TotalPlayingTime > 1800 * 4 && RatePageValueaa == 2 && !Rated)
        {
            ShowRatePage();
            RatePageValueaa = 3;
        }
        else if (MainManager.Instance.UserManager.TotalPlayingTime > 1800 * 10 && RatePageValueaa == 3 && !Rated)
        {
            ShowRatePage();
            RatePageValueaa = 4;
        }
        CoinSystem.Instance.ChangeCoinState(CoinSystem.CoinSystemState.Availble);
        // Paired with the removal in OnDisable.
        Phone.OnCollected += Phone_OnCollected;

        MainManager.Instance.UserManager.CalculateGameTime();
    }

    void Update()
    {
        // Debug builds only: R adds 1000 to TotalPlayingTime, which is enough to step through the
        // rating thresholds quickly.
        if (Debug.isDebugBuild)
            if (Input.GetKeyDown(KeyCode.R))
            {
                MainManager.Instance.UserManager.TotalPlayingTime += 1000;
                Debug.Log(MainManager.Instance.UserManager.TotalPlayingTime);
            }
    }

    public void ShowRatePage()
    {
        // Confirming sets Rated and opens the store page. Declining changes nothing, so the next
        // stage is left to a later Start.
        SubDialogueSystem.Instance.Ask(".ﺪﯾﺪﺑ ﺯﺎﯿﺘﻣﺍ ﺎﻣ ىﺯﺎﺑ ﻪﺑ ﺎﻔﻄﻟ", 
            () =>
            {
                Rated = true;
                Application.OpenURL("bazaar://details?id=com.sytavel.mpo");  
                    },
            () => { });
    }

    /// <summary>
    /// Codes from the phone: -1 calls DeactiveAdad and adds item coins, -2 only calls DeactiveAdad,
    /// 50 also purchases the Anita character, and 51 also grants offline access. Any other category
    /// is ignored.
    /// </summary>
    void Phone_OnCollected(int categoryIndex, int item)
    {
        switch (categoryIndex)
        {
            case -1:
                MainManager.Instance.DeactiveAdad();
                MainManager.Instance.UserManager.AddCoin(item);
                break;
            case -2:
                MainManager.Instance.DeactiveAdad();
                break;
            case 50:
                MainManager.Instance.DeactiveAdad();
                CharacterDB.Instance.GetCharacterWithType(CharacterType.Anita).Purchase();
                break;
            case 51:
                MainManager.Instance.DeactiveAdad();
                MainManager.Instance.UserManager.MyUserData.OfflinePurchase = true;
                break;
        }
    }
    public void OnClickPhone()
    {
        Phone.Activate();
    }

    public void RfershMenu()
    {
        // The star placeholder is replaced after Farsi.Fix, so the comma-formatted Price is
        // inserted without passing through it.
        PriceText.text = Farsi.Fix("هزینه * تومان").Replace("*",MathHelper.GetStringWithComma(Price));
        if (MainManager.Instance.CurrentConnection == ConnectionState.Online)
        {
            OnlineMode.SetActive(true);
            OfflineMode.SetActive(false);
        }
        else
        {
            OnlineMode.SetActive(false);
            OfflineMode.SetActive(true);
            RefreshOfflineBoard();
        }
    }

    void RefreshOfflineBoard()
    {
        // Owners of the offline purchase see no free-game counter at all.
        if (MainManager.Instance.UserManager.MyUserData.OfflinePurchase)
        {
            PlayOfflineBoardCount.SetActive(false);
        }
        else
        {
            PlayOfflineBoardCount.SetActive(true);
            if (MainManager.Instance.UserManager.FreeOfflineCount < FreeOfflineCountCFanPlay)
            {
                // Remaining games are FreeOfflineCountCFanPlay minus FreeOfflineCount, for example
                // 5 - 2 = 3, shown in large yellow text.
                OfflineGameCountText.text = Farsi.Fix("بازی رایگان باقی مانده") + System.Environment.NewLine + Farsi.Fix("*").Replace("*", (FreeOfflineCountCFanPlay - MainManager.Instance.UserManager.FreeOfflineCount).ToString());
                OfflineGameCountText.fontSize = 41;
                OfflineGameCountText.color = Color.yellow;
            }
            else
            {
                // Reached once FreeOfflineCount is at or above the limit; this text is shown
                // smaller and in red.
                OfflineGameCountText.text = Farsi.Fix("بازی های رایگان تمام شده است") + System.Environment.NewLine + Farsi.Fix("برای بازی های بعدی به بازار مراجعه کنید");
                OfflineGameCountText.fontSize = 26;
                OfflineGameCountText.color = Color.red;
            }
        }
    }

    public void OnClickOfflineBoard()
    {
        // Shows the limit page with one text while free games remain and the alert text once they
        // are used up. Purchase status is not checked here.
        PageOfflineLimit.SetActive(true);
        if (MainManager.Instance.UserManager.FreeOfflineCount < FreeOfflineCountCFanPlay)
        {
            PageLimitAlertText.SetActive(false);
            PageLimitNotText.SetActive(true);
        }
        else
        {
            PageLimitAlertText.SetActive(true);
            PageLimitNotText.SetActive(false);
        }
    }

    public void BuyOffline()
    {
        // The limit page is closed before the search, so it is gone even if no matching item is
        // found.
        OnCLoseOffliNEnOTIFpAGE();
        int index = -1;
        for (int i = 0; i < InAppPurchases.Instance.items.Length; i++)
        {
            if (InAppPurchases.Instance.items[i].id == OfflineBuyBazaarKey)
            {
                index = i;
                break;
            }
        }
        // No item matched OfflineBuyBazaarKey, so the purchase is never started.
        if (index == -1)
        {
            Debug.LogError("Cafe Bazaar key");
            return;
        }

        InAppPurchases.Instance.Buy(index, OnBuyOffline);
    }

    /// <summary>
    /// Callback passed to InAppPurchases.Buy.
    /// </summary>
    void OnBuyOffline(int index, bool successful, string desc)
    {
        if (successful)
        {
            MainManager.Instance.DeactiveAdad();
            MainManager.Instance.UserManager.MyUserData.OfflinePurchase = true;
            SubDialogueSystem.Instance.ShowMessage(".ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﻘﯿﻓﻮﻣ ﺎﺑ ﺎﻤﺷ ﺪﯾﺮﺧ" + System.Environment.NewLine
                + ".ﺪﯾﺮﺒﺑ ﺕﺬﻟ ﻦﯾﻼﻓﺁ ﺶﺨﺑ ﺯﺍ", () => 
                {
                    // The board is redrawn only after the message is dismissed; because
                    // OfflinePurchase is now set, the counter is hidden.
                    RefreshOfflineBoard();
                });
        }
        else
        {
            SubDialogueSystem.Instance.ShowMessage(".ﺪﺸﻧ ﻡﺎﺠﻧﺍ ﺎﻤﺷ ﺪﯾﺮﺧ" + System.Environment.NewLine
                + ".ﺪﯿﻨﻛ ﺵﻼﺗ ﻩﺭﺎﺑﻭﺩ ﺎﻔﻄﻟ", () => { });
        }
    }

    public void OnClickOn(int map)
    {
        // Both the menu's connection state and the user manager's live check must pass; otherwise
        // Login(false) is called instead of hiding the menu.
        if (MainManager.Instance.CurrentConnection == ConnectionState.Online  && MainManager.Instance.UserManager.HasConnection())
        {
            MyAnimator.SetTrigger("Hide");
        }
        else
        {
            Loader.Instance.Login(false);
        }
    }

    public void OnClickGoOnlineButton()
    {
        Loader.Instance.Login(false);
    }

    public void OnClickCoOpButton(int number)
    {
        // Offline play is allowed while free games remain or after purchase. The game mode is set
        // before the player count is chosen. Otherwise the limit page opens with the alert text.
        if (MainManager.Instance.UserManager.FreeOfflineCount < FreeOfflineCountCFanPlay || MainManager.Instance.UserManager.MyUserData.OfflinePurchase)
        {
            MainManager.Instance.CurrentGameMode = GameMode.Offline;
            MainManager.Instance.OfflineGame_ChoosePlayerCount(number);
        }
        else
        {
            PageOfflineLimit.SetActive(true);
            PageLimitAlertText.SetActive(true);
            PageLimitNotText.SetActive(false);
        }
    }

    public void OnCLoseOffliNEnOTIFpAGE()
    {
        PageOfflineLimit.SetActive(false);
    }

    public void OnSettingsClick()
    {
        MySettings.Activate();
    }

    /// <summary>
    /// Switches panels without checking the connection, unlike RfershMenu.
    /// </summary>
    public void GoOffline()
    {
        OnlineMode.SetActive(false);
        OfflineMode.SetActive(true);
        RefreshOfflineBoard();
    }

    public void BackTooOnlineMenu()
    {
        OnlineMode.SetActive(true);
        OfflineMode.SetActive(false);
    }

    public void ExitButton()
    {
        // Quits only after the player confirms; declining does nothing.
        SubDialogueSystem.Instance.Ask("؟ﺪﯿﺘﺴﻫ ىﺯﺎﺑ ﺯﺍ ﺝﻭﺮﺧ ﻪﺑ ﻞﯾﺎﻣ ﺎﯾﺁ", () =>
        {
            Application.Quit();
        }, () => { });
    }
}
