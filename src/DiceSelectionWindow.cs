/*
 * Shows one player a row of dice buttons, then reports the pick to
 * CoreManager.DiceSelectionPage_OnSelectPage and closes the window. Slot 0 always offers the first
 * dice in DiceDB, and one button follows for each dice the player owns. A player with no owned
 * dice skips the window and gets that first dice at once.
 */
using UnityEngine;
using UnityEngine.UI;
using static DiceDB;

public class DiceSelectionWindow : WindowBase {

    #region Select

    public DiceButtonScript Prefab;
    public RectTransform ParentOfDices;
    public GameObject PlayerNameObject;
    public Text PlayerNameText;
    private PlayerControllerBase _player;
    public DiceButtonScript[] MyDices;

    #endregion

    public void Activate(PlayerControllerBase player)
    {

        
        if(player.PlayerDices.Count == 0)
        {
            CoreManager.Instance.DiceSelectionPage_OnSelectPage(DiceDB.Instance.Dices[0]);
            Deactive();
            return;
        }
        if(MainManager.Instance.CurrentGameMode != GameMode.Offline)
        {
            PlayerNameObject.SetActive(false);
        }
        else
        {
            PlayerNameObject.SetActive(true);
            PlayerNameText.text = player.name;
        }

        _player = player;
        // Buttons from the previous activation are destroyed before new ones are made, so repeated
        // activations do not stack buttons under ParentOfDices.
        for(int i =0;i < MyDices.Length; i++)
        {
            Destroy(MyDices[i].gameObject);
        }
        if(player != null)
        {
            // The array length is the owned dice plus one for the default: a player with 3 dice
            // gets 4 buttons, and button i (i ≥ 1) shows PlayerDices[i-1].
            MyDices = new DiceButtonScript[player.PlayerDices.Count + 1];
            MyDices[0] = Instantiate(Prefab);
            MyDices[0].MyRecTransform.parent = ParentOfDices;
            MyDices[0].MyRecTransform.localScale = new Vector3(1, 1, 1);
            MyDices[0].Active(0, DiceDB.Instance.Dices[0],this,player);
            
            for (int i = 1; i < MyDices.Length; i++)
            {
                MyDices[i] = Instantiate(Prefab);
                MyDices[i].MyRecTransform.parent = ParentOfDices;
                MyDices[i].MyRecTransform.localScale = new Vector3(1, 1, 1);
                MyDices[i].Active(i, player.PlayerDices[i-1], this,player);
            }
        }
        base.Activate();
    }

    public void ClickOnDice(DiceInfo dice)
    {
        if(_player != null)
        {
            CoreManager.Instance.DiceSelectionPage_OnSelectPage(dice);
        }
        Deactive();
    }
}
