/*
 * The coin store: Init makes, the first time, an entry for each coin pack of CoinDB; an entry's
 * click buys its pack through CoinSystem.BuyCoin.
 */
using UnityEngine;

public class UI_CoinStore : MonoBehaviour
{
    public UI_CoinStore_CoinButton Prefab;
    public RectTransform ParentOfCoins;
    UI_CoinStore_CoinButton[] myCoins;

    public void Init()
    {
        if (myCoins != null)
            return;
        myCoins = new UI_CoinStore_CoinButton[CoinDB.Instance.Coins.Length];
        for (int i = 0; i < myCoins.Length; i++)
        {
            myCoins[i] = Instantiate(Prefab);
            myCoins[i].MyRectTransform.SetParent(ParentOfCoins);
            myCoins[i].MyRectTransform.localScale = new Vector3(1, 1, 1);
            myCoins[i].Active(i, CoinDB.Instance.Coins[i]);
        }
    }
}
