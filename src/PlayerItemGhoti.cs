using System;
using UnityEngine;

/// <summary>
/// 
/// The energy drink can of a player; tells when the drink animation ends
/// 
/// </summary>
public class PlayerItemGhoti : MonoBehaviour
{
	public event Action OnEndAnimation;

	/// <summary>
	/// Called by the event at the end of the character's Drink animation.
	/// </summary>
	public void EndDrinkAnimation()
	{
		if (OnEndAnimation != null)
			OnEndAnimation();
	}
}
