/*
 * Popup showing one match player's name, level, avatar and dice, all read from CoreManager by
 * index. Opening fills the fields and shows only as many dice slots as the player holds. After
 * EndShowing is called, Update polls the dice count and redraws whenever it changes. Closing takes
 * two steps: Deactive only fires the Hide trigger, and the window is hidden, with its close event
 * raised, only when EndHiding is called.
 */
using System;

using RTLService;
using UnityEngine;
using UnityEngine.UI;

public class ShowUserInfoWindow : WindowBase
{
    public Text TitleText;
    public Text LevelText;

    public Text WinText;
    public Text LoseText;


    public Image AvatarImage;

    public Image[] DiceSprites;
    public GameObject[] DiceGameObject;

    public Animator MyAnimator;

    [HideInInspector]
    public int MatchPlayerID;

    public bool Activeddd;
    int NumberOfDice;

    public void Activate(int mpID)
    {
        // Keeps Update from refreshing until EndShowing is called.
        Activeddd = false;


        MatchPlayerID = mpID;
        TitleText.text = RTL.GetText(CoreManager.Instance.Players[MatchPlayerID].Name);
        LevelText.text = CoreManager.Instance.Players[MatchPlayerID].Level + " : ﺢﻄﺳ";
        AvatarImage.sprite = CharacterDB.Instance.GetCharacterWithType(CoreManager.Instance.Players[MatchPlayerID].Type).HeadSprite;

        NumberOfDice = 0;

        for (int i = 0; i < DiceGameObject.Length; i++)
        {
            DiceGameObject[i].SetActive(false);
        }
        base.Activate();

        Refresh();
    }

    public void Refresh()
    {
        // DiceGameObject and DiceSprites need at least as many entries as the player has dice, or
        // the first loop indexes past their ends.
        NumberOfDice = CoreManager.Instance.Players[MatchPlayerID].Controller.PlayerDices.Count;

        for (int i = 0; i < CoreManager.Instance.Players[MatchPlayerID].Controller.PlayerDices.Count; i++)
        {
            DiceGameObject[i].SetActive(true);
            DiceSprites[i].sprite = CoreManager.Instance.Players[MatchPlayerID].Controller.PlayerDices[i].ShowSprite;
        }

        // Example: with 3 dice and 5 slots, slots 0–2 are shown and slots 3–4 are hidden, because
        // their indexes exceed 2.
        for (int i = 0; i < DiceGameObject.Length; i++)
        {
            if (i > CoreManager.Instance.Players[MatchPlayerID].Controller.PlayerDices.Count - 1)
            {
                DiceGameObject[i].SetActive(false);
            }
        }
    }

    void Update()
    {
        // Skips the poll when MatchPlayerID is no longer inside the player list.
        if (CoreManager.Instance.Players.Count > MatchPlayerID)
        {
            if (Activeddd)
            {
                if (NumberOfDice != CoreManager.Instance.Players[MatchPlayerID].Controller.PlayerDices.Count)
                {
                    Refresh();
                }
            }
        }
    }
    public override void Deactive()
    {
        MyAnimator.SetTrigger("Hide");
    }

    public void EndShowing()
    {
        Activeddd = true;
    }

    public void EndHiding()
    {
        base.Deactive();
    }
}
