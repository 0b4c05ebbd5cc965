/*
 * Drives the online match's on-screen windows from calls made by the game core. Start registers
 * this object with CoreManager and subscribes to level-finish events, and OnDisable removes that
 * subscription. Dice shopping runs in order: ActiveDiceShoping stores the local player and opens
 * the coin board, user info and shop, EndTimeDiceShoping hands that stored player back to
 * CoreManager, and DeactiveDiceShoping hides everything again. The other methods toggle single
 * panels, set their text, or loop a dot animation while waiting for other players.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using RTLService;

public class OnlineGamePlayUIManager : MonoBehaviour {


    public Canvas MyCanvas;
    public DiceCustomSelectWindow DiceCustom;
    public SelectAttackTargetPalyerWindow AttackWidnow;
    public DiceSelectionWindow DiceSelection;
    public ShowUserInfoWindow ShowUserInfoWindow;
    public UI_DiceShopWindow DiceShopWindow;
    public UI_DiceShopWindow DiceShopWindow2;
    public EmojiSenderWindow EmojiSenderWindow;
    public UI_Gameplay_TimerSystem TimerWindow;
    public GameObject MustHaveSixPage;
    public GameObject HandDiceShopToturial;
    public GameObject UsersPleaseWaitPage;
    public Text PlaesWaitText;
    public GameObject DiceResultGameObject;
    public GameObject[] SixStaffs;
    public Text ShowDiceResultText;
    public PlayersRadar RadarWindow;
    public UI_GamePlay_OptionPage OptionWindow;
    public UI_OnlineGame_GameOver GameOverWindow;
    public GameObject DiceRewardSixGameObject;

    public XpPageLevel MyXpPage;


    // must have number
    public GameObject MustHaveNumberObject;
    public Text MustHaveNumberText;

    public GameObject WaitingForPlayOthersObject;
    public Text WaitingForPlayOtherPlayerText;

    /// <summary>
    /// Assigned only in ActiveDiceShoping, so it stays null if EndTimeDiceShoping runs before the
    /// shop was ever opened.
    /// </summary>
    private LocalPlayerController localPlayer;


    void Start()
    {

        CoreManager.Instance.OnLoadedOnlineUI(this);
        EmojiSenderWindow.Parent = this;

        // The matching unsubscribe in OnDisable stops the LevelManager singleton from calling into
        // this window after it is disabled.
        LevelManager.Instance.OnFinishLevelEvent += Instance_OnFinishLevelEvent;
    }

    void OnDisable()
    {
        LevelManager.Instance.OnFinishLevelEvent -= Instance_OnFinishLevelEvent;
    }

    void Instance_OnFinishLevelEvent(int lastLevel, int CurrentLevel, int currentXp, int MaxXp)
    {

        Debug.Log(lastLevel + ":" + CurrentLevel + ":" + currentXp + ":" + MaxXp);
        MyXpPage.Active(lastLevel, CurrentLevel, currentXp, MaxXp);
    }

    public void ActiveDiceShoping(LocalPlayerController _player, int playerID, int shopTime)
    {

        localPlayer = _player;

        CoinSystem.Instance.ChangeCoinState(CoinSystem.CoinSystemState.Availble);

        ShowUserInfoWindow.Activate(playerID);
        DiceShopWindow.Activate(shopTime, this);

    }

    public void EndTimeDiceShoping()
    {

        CoreManager.Instance.EndTimeDiceShopping(localPlayer);

    }

    public void DeactiveDiceShoping()
    {

        // The option page's stored coin state is also set to Hidden, so it agrees with the coin
        // board hidden on the next line.
        OptionWindow.coinBoardState = CoinSystem.CoinSystemState.Hidden;
        CoinSystem.Instance.ChangeCoinState(CoinSystem.CoinSystemState.Hidden);
        SubDialogueSystem.Instance.ForceDeactive();

        DiceShopWindow.Deactive();

        ShowUserInfoWindow.Deactive();


    }



    /// <summary>
    /// Holds the latest dot-animation coroutine so that HidePleaseWaitUsers can stop it.
    /// </summary>
    Coroutine waitForAnimation;

    /// <summary>
    /// Shows the wait text with one, two and then three dots, s seconds apart, and then starts
    /// itself again. With s = 1, one full cycle takes three seconds and repeats until it is
    /// stopped.
    /// </summary>
    IEnumerator WaitForAniamtingDots(float s)
    {

        yield return new WaitForSeconds(s);
        PlaesWaitText.text = ".ﻥﺎﻨﻜﯾﺯﺎﺑ ﺮﮕﯾﺩ ﺭﺎﻈﺘﻧﺍ ﺭﺩ";

        yield return new WaitForSeconds(s);
        PlaesWaitText.text = "..ﻥﺎﻨﻜﯾﺯﺎﺑ ﺮﮕﯾﺩ ﺭﺎﻈﺘﻧﺍ ﺭﺩ";

        yield return new WaitForSeconds(s);
        PlaesWaitText.text = "...ﻥﺎﻨﻜﯾﺯﺎﺑ ﺮﮕﯾﺩ ﺭﺎﻈﺘﻧﺍ ﺭﺩ";

        // This instance ends right after it starts the next one, so the field always refers to the
        // coroutine that is running.
        waitForAnimation = StartCoroutine(WaitForAniamtingDots(s));
    }
    public void ShowPleaseWaitUsers()
    {
        UsersPleaseWaitPage.SetActive(true);

        waitForAnimation = StartCoroutine(WaitForAniamtingDots(1));

    }
    public void HidePleaseWaitUsers()
    {
        UsersPleaseWaitPage.SetActive(false);

        // Covers the case where the page is hidden before ShowPleaseWaitUsers ever ran.
        if (waitForAnimation != null)
        {
            StopCoroutine(waitForAnimation);
        }

    }


    public void OnDiceShopingClickClose()
    {
        ShowUserInfoWindow.Deactive();
    }


    public void PlayVoiceEmoji(CharacterAudioState state)
    {
        EmojiSenderWindow.OnClick();

        CoreManager.Instance.OnlinePlayLocalVoice(state);

    }


    public void ShowDiceResult(int n)
    {

        // Clears the six-roll decorations first so that a previous 6 does not leave them visible.
        for (int i = 0; i < SixStaffs.Length; i++)
        {
            SixStaffs[i].SetActive(false);
        }

        // A result of -1 shows a fixed text label instead of a number.
        if (n == -1)
        {
            ShowDiceResultText.text = "ﻪﻨﯿﯾﺁ";
        }
        else
        {
            // Only a 6 turns the decorations on. For example, n = 4 shows "4" with them hidden.
            if (n == 6)
            {
                for (int i = 0; i < SixStaffs.Length; i++)
                {
                    SixStaffs[i].SetActive(true);
                }

            }

            ShowDiceResultText.text = n.ToString();

        }


        DiceResultGameObject.SetActive(true);


    }

    public void ShowEmojiOnRadar(int index, Sprite s)
    {

        RadarWindow.ShowEmoji(s, index);

    }

    public void RefreshRadarPlayerList()
    {
        RadarWindow.Check();
    }

    public void ShowTimer(float time, Sprite MySprite)
    {

        TimerWindow.Active(time, MySprite);

    }

    public void ShowAvatarInfo(int n)
    {

        ShowUserInfoWindow.Activate(n);

    }

    public void HideAvatarInfo()
    {

        ShowUserInfoWindow.Deactive();
    }


    public void ShowMustHaveNumber(int n)
    {

        // The fixed message is a template, and its "*" becomes the number. For example, n = 5 puts
        // "5" where the star was.
        MustHaveNumberText.text = "ىﺭﺎﯿﺑ * ﺪﯾﺎﺑ".Replace("*", n.ToString());


        MustHaveNumberObject.SetActive(true);

    }

    public void HideMustHaveNumber()
    {

        MustHaveNumberObject.SetActive(false);
    }


    public void ShowSixReward()
    {
        DiceRewardSixGameObject.SetActive(true);
    }


    public void ShowWaitingTextForOtherPlayer(string name)
    {

        WaitingForPlayOthersObject.SetActive(true);

        // The player name is passed through RTL.GetText with English numerals before it fills the
        // "*" in the fixed message.
        name = RTL.GetText(name, RTL.NumberFormat.English);


        WaitingForPlayOtherPlayerText.text = "... * ىﺯﺎﺑ ﺭﺎﻈﺘﻧﺍ ﺭﺩ".Replace("*", name);
    }

    public void HideWaitingTextOhterPlayer()
    {

        WaitingForPlayOthersObject.SetActive(false);

    }




}
