/*
 * Shows only the buttons for the given die values; value n enables Buttons[n - 1].
 */
using UnityEngine;

public class DiceCheat : MonoBehaviour {

	public GameObject[] Buttons;

	public void Init(params int[] numbers)
	{
		for(int i = 0; i < Buttons.Length; i++)
			Buttons[i].SetActive(false);
		
		for(int i = 0; i < numbers.Length; i++)
		{
			Buttons[numbers[i] - 1].SetActive(true);
		}
	}
}
