/*
 * Fills one match-making card with a player's name, level and avatar, then shows it; the name goes
 * through RTL conversion and the level number precedes a fixed label.
 */
using RTLService;
using UnityEngine;
using UnityEngine.UI;

public class MatchMakingPlayerCart : MonoBehaviour
{
    public GameObject MyGameObejct;
    public Text NameText;
    public Text LevelText;
    public Image AvatarImage;

	public void Active(string name,int level,Sprite avatar)
	{
		NameText.text = RTL.GetText (name, RTL.NumberFormat.NormalNumbers,false);
		LevelText.text = level+" ﺢﻄﺳ";
		AvatarImage.sprite = avatar;
		MyGameObejct.SetActive (true);
	}
}
