/*
 * Window that shows only the number buttons for allowed values, and reports the clicked value once
 * through a stored callback before closing.
 */
using UnityEngine;
using System;

public class DiceCustomSelectWindow : WindowBase {

	public GameObject[] Buttons;

    Action<int> _selectedNumber;

    /// <summary>
    /// Value n enables Buttons[n - 1], so values must lie from 1 to Buttons.Length.
    /// </summary>
    public void Init(params int[] numbers)
    {
        for (int i = 0; i < Buttons.Length; i++)
            Buttons[i].SetActive(false);

        for (int i = 0; i < numbers.Length; i++)
        {
            Buttons[numbers[i] - 1].SetActive(true);
        }

    }

    public void Activate(Action<int> selectedNumber, params int[] numbers)
    {
        this._selectedNumber = selectedNumber;
        Init(numbers);
        this.Activate();
    }

    /// <summary>
    /// The callback is cleared after use, so a second click only closes the window.
    /// </summary>
    public void OnClick(int nu)
    {
        if (this._selectedNumber != null)
        {
            _selectedNumber.Invoke(nu);
            _selectedNumber = null;
        }
        Deactive();
    }

}
