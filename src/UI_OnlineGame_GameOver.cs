/*
 * Fills and shows the end-of-game window for an online match, then grants the player the coins and
 * XP for the finishing rank. rank is 1-based, so env.Rewards, env.Xp and RnkTxt are all read at
 * index rank - 1. OnClickOk hands control back to CoreManager to return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLService;
public class UI_OnlineGame_GameOver : WindowBase {

    public GameObject CupObject;
    public GameObject EndTitleObject;
    public GameObject RewardObj;
    public Text CoinText;
    public Text TimeText;
    public Text RankText;
    public string[] RnkTxt;


    public void Active(int rank, EnvironmentDB.EnvClass env, int time)
    {

        Debug.Log(rank);
        if (rank == 1)
        {
            CupObject.SetActive(true);
            EndTitleObject.SetActive(false);
        }
        else
        {
            CupObject.SetActive(false);
            EndTitleObject.SetActive(true);
        }


        // The reward line and its object appear only when the reward for this rank is positive.
        if (env.Rewards[rank - 1] > 0)
        {
            CoinText.text = "ﻪﻜﺳ" + " " + env.Rewards[rank - 1] + " : ﻩﺰﯾﺎﺟ";
            RewardObj.SetActive(true);
        }
        else
        {
            RewardObj.SetActive(false);
        }
        TimeText.text = "ﻪﯿﻧﺎﺛ" + " " + time + " : ىﺯﺎﺑ ﻥﺎﻣﺯ ﺕﺪﻣ";
        RankText.text = RnkTxt[rank-1] + " ﻡﺎﻘﻣ";
        Activate();

        // AddCoin is called after the window is activated, and it is called even when the reward
        // is 0.
        MainManager.Instance.UserManager.AddCoin(env.Rewards[rank - 1]);
        LevelManager.Instance.AddXp(env.Xp[rank - 1]);
    }

    public void OnClickOk()
    {
        CoreManager.Instance.Online_EndGameGoToMainMenu();
    }
	
}
