/*
 * UI button that stands for one match player as an attack target. Init parents it and shows the
 * player's head sprite from CharacterDB. Update refreshes the cell number and the unavailable
 * overlay every frame. OnClick raises OnClickEvent with the player only when that player's
 * controller reports it can be attacked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 
/// Target button for one player of the match
/// 
/// </summary>   
public class PlayeraTargetButtonPrefab : MonoBehaviour
{
    public RectTransform MyTransform;
    private CoreManager.MatchPlayer data;
    public event Action<CoreManager.MatchPlayer> OnClickEvent;
    public GameObject NotAvailbleObj;

    public Image MyIamge;
    public Text MyText;

    private bool isNotAvailble
    {
        get
        {
            // Reads data.Controller, so Init must have run before OnClick or Update use this.
            return !data.Controller.IsAavailbleForAttack();
        }
    }

    public void Init(CoreManager.MatchPlayer player, Transform parent)
    {
        MyTransform.parent = parent;
        MyTransform.localScale = new Vector3(1, 1, 1);
        data = player;
        // GetCharacterWithType returns null for an unknown type, and reading HeadSprite from it
        // then throws.
        MyIamge.sprite = CharacterDB.Instance.GetCharacterWithType(data.Type).HeadSprite;
    }

    public void OnClick()
    {
        if (isNotAvailble)
        {
            return;
        }
        if (OnClickEvent != null)
            OnClickEvent(data);
    }

    private void Update()
    {
        // Skips the refresh until the player has a controller.
        if (data.Controller != null)
        {
            MyText.text = data.Controller.CellNumber.ToString();
            NotAvailbleObj.SetActive(isNotAvailble);
        }
    }
}
