using System;
using UnityEngine;

/// <summary>
/// 
/// The plunger detonator a player puts down to send electricity; tells when its animation ends
/// 
/// </summary>
public class PlayerItemPlungerDetonator : MonoBehaviour
{
	public GameObject PlungerDetonatorGameObject;
	public Animator PlungerDetonatorAnimator;

	public event Action OnEnd;

	/// <summary>
	/// Called by the event at the end of the detonator's Put animation.
	/// </summary>
	public void EndPutAnimation()
	{
		if (OnEnd != null)
			OnEnd();
	}
}
