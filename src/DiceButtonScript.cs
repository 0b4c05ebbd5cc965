/*
 * One entry in the dice selection list: Active stores the dice, its index and the owning window,
 * and fills the label and image. OnClick hands the stored dice back to that window.
 */
using UnityEngine;
using UnityEngine.UI;
using static DiceDB;
public class DiceButtonScript : MonoBehaviour {

	public RectTransform MyRecTransform;
	public Text TitleText;
	private DiceInfo _dice;
	private int _number;
	private DiceSelectionWindow _parent;
	public Image Avatar;


	public void Active(int number, DiceInfo dice,DiceSelectionWindow parent, PlayerControllerBase player){
		_dice = dice;
		_parent = parent;
		_number = number;
		if (player != null) {
			TitleText.text = dice.FarsiName;
			Avatar.sprite = dice.ShowSprite;
		}

	}

	public void OnClick(){
		_parent.ClickOnDice (_dice);
	}
}
