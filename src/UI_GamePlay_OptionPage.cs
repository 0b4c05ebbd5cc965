/*
 * Toggles the in-game options page. Opening records the coin board state, hides the coin board and
 * tells CoreManager the menu is active; closing reverses each step and restores the recorded
 * state. The exit button asks for confirmation before loading the ad scene.
 */
using UnityEngine;

public class UI_GamePlay_OptionPage : WindowBase
{
    public GameObject PageGameObject;
    public bool IsActive;
    public CoinSystem.CoinSystemState coinBoardState;

    public void Start()
    {
        this.IsActive = false;
        this.PageGameObject.SetActive(false);
    }

    public void OnMenuClick()
    {
        if (this.IsActive)
        {
            this.PageGameObject.SetActive(false);
            CoreManager.Instance.OptionMenuIsActive = false;
            CoreManager.Instance.OnMenuDeactive();
            CoinSystem.Instance.ChangeCoinState(this.coinBoardState);
            this.IsActive = false;
        }
        else
        {
            this.PageGameObject.SetActive(true);
            CoreManager.Instance.OptionMenuIsActive = true;
            CoreManager.Instance.OnMenuActive();
            this.IsActive = true;
            // The state is saved before hiding so the close branch can restore it.
            this.coinBoardState = CoinSystem.Instance.CurrentCoinSystem;
            CoinSystem.Instance.ChangeCoinState(CoinSystem.CoinSystemState.Hidden);
        }
    }

    public void OnEXITClick()
    {
        SubDialogueSystem.Instance.Ask("؟ﺪﯿﺘﺴﻫ ىﺯﺎﺑ ﺯﺍ ﺝﻭﺮﺧ ﻪﺑ ﻞﯾﺎﻣ ﺎﯾﺁ", () => Scene.Load(Scenes.AdScene, false), () => { });
    }
}
