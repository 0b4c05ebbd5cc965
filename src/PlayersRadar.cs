/*
 * Builds one radar entry per player from a prefab at start and ranks the players whenever Check is
 * called. Players are ordered first by finishing rank, then by the board cell they are heading to.
 * Each entry then gets its place and win tick. Entry i always belongs to
 * CoreManager.Instance.Players[i], so Start must run before Check or ShowEmoji. Show and Hide only
 * flip the animator's Hidden flag, while Active also re-inits every entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayersRadar : WindowBase
{

    public UI_PlayerRadar_Thing Prefab;

    public UI_PlayerRadar_Thing[] PlayersThing;

    public RectTransform ParentOfThings;

    public Animator MyAnimator;

    [System.Serializable]
    class PlayersStates
    {
        public int id;
        public int cell;
        public bool IsWin;
        public int rank;
    }
    List<PlayersStates> _listOfPlayers;

    // Use this for initialization
    void Start () {
		

        // Sized to the player count so the entry index matches the player index that Check and
        // ShowEmoji use.
        PlayersThing = new UI_PlayerRadar_Thing[CoreManager.Instance.Players.Count];
        for (int i = 0; i < PlayersThing.Length; i++)
        {
            PlayersThing[i] = Instantiate<UI_PlayerRadar_Thing>(Prefab);
            PlayersThing[i].Init(i, ParentOfThings);

        }
        // The radar stays inactive after its entries are built until Active is called.
        MyGameObject.SetActive(false);
	}
    public void Active()
    {
        base.Activate();

        MyAnimator.SetBool("Hidden", false);
        for (int i = 0; i < PlayersThing.Length; i++)
        {
            PlayersThing[i].Init(i, ParentOfThings);

        }
    }

    public void Check()
    {
        // Rebuilt on every call from live player data, so no ranking carries over between checks.
        _listOfPlayers = new List<PlayersStates>();
        for (int i = 0; i < CoreManager.Instance.Players.Count; i++)
        {
            _listOfPlayers.Add(new PlayersStates()
            {
                 id = i,
                  cell = CoreManager.Instance.Players[i].Controller.MyPlayerMovement.TargetCellNumber,
                   IsWin = CoreManager.Instance.Players[i].IsWin,
                   rank = CoreManager.Instance.Players[i].Rank
            });
        }

        // Sorts in descending score: a finished player (rank not -1) scores 1000*(5-rank) plus its
        // cell, and an unfinished one scores its cell alone. For example, rank 1 on cell 40 scores
        // 4040 and beats an unfinished player on cell 90. This order holds while cell numbers stay
        // below 1000.
        _listOfPlayers.Sort((x, y) =>
        {
            int yc = 0;
            if (y.rank != -1)
                yc = 1000 * (5 - y.rank);
            int xc = 0;
            if(x.rank!=-1)
                xc = 1000* (5 - x.rank);

            xc += x.cell;
            yc += y.cell;

            return yc.CompareTo(xc);
        });

        for (int i = 0; i < _listOfPlayers.Count; i++)
        {
            // Place is 1-based, so the top of the sorted list shows 1.
            PlayersThing[_listOfPlayers[i].id].SetState(i+1);
            PlayersThing[_listOfPlayers[i].id].ShowTick(_listOfPlayers[i].IsWin);
        }


            
    }
    public void ShowEmoji(Sprite s,int index)
    {
        // The index is the player's index in CoreManager.Instance.Players.
        PlayersThing[index].ShowEmoji(s);
    }

    public void Show()
    {
        MyAnimator.SetBool("Hidden", false);
    }
    public void Hide()
    {
        MyAnimator.SetBool("Hidden", true);
    }



    // Update is called once per frame
    void Update () {
		
	}

}
