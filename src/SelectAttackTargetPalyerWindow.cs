/*
 * Shows one target button for each given player. Picking a button passes that player to the
 * callback and closes the window, while CancelAttack passes null instead. Closing always destroys
 * the buttons made for the current showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectAttackTargetPalyerWindow : WindowBase
{
    public RectTransform ParentOfPlayers;
    public PlayeraTargetButtonPrefab Prefab;

    private Action<CoreManager.MatchPlayer> _selectedPlayer;
    public PlayeraTargetButtonPrefab[] buttons;

    /// <summary>
    /// Each call builds fresh buttons from Prefab; called with no players, it still opens the
    /// window, just with no buttons.
    /// </summary>
    public void Activate(Action<CoreManager.MatchPlayer> selectedPlayer, params CoreManager.MatchPlayer[] player)
    {
        _selectedPlayer = selectedPlayer;

        buttons = new PlayeraTargetButtonPrefab[player.Length];
        for (int i = 0; i < player.Length; i++)
        {
            buttons[i] = Instantiate(Prefab);
            buttons[i].Init(player[i], ParentOfPlayers);
            buttons[i].OnClickEvent += SelectAttackTargetPalyerWindow_OnClickEvent;
        }

        base.Activate();
    }

    private void SelectAttackTargetPalyerWindow_OnClickEvent(CoreManager.MatchPlayer player)
    {
        // The callback runs before Deactive destroys the buttons.
        if (_selectedPlayer != null)
            _selectedPlayer(player);

        Deactive();
    }

    public override void Deactive()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            Destroy(buttons[i].gameObject);
        }
        buttons = new PlayeraTargetButtonPrefab[0];
        base.Deactive();
    }

    public void CancelAttack()
    {
        if (_selectedPlayer != null)
            _selectedPlayer(null);

        Deactive();
    }
}
