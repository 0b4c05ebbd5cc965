/*
 * The coin board: shows the user's coins when it starts and on each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CoinBoard : MonoBehaviour
{
    public Text CoinText;

    void Start()
    {
        Refresh(MainManager.Instance.UserManager.MyUserData.Coin, UserManager.CoinChangeState.Loaded);
    }

    public void Refresh(int coins, UserManager.CoinChangeState state)
    {
        CoinText.text = MathHelper.GetStringWithComma(coins);
    }
}
