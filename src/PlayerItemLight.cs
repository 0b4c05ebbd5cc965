using System;
using UnityEngine;

/// <summary>
/// 
/// The electricity light: it travels from the player who sends it to the target player,
/// then tells the sender it arrived and goes back to its pool
/// 
/// </summary>
public class PlayerItemLight : Fish
{
	public Transform MyTransform;
	public float Speed = 20;

	private Transform _target;
	private Vector3 _startPos;
	private float _time;
	private Action _arrived;

	public void Activate(PlayerControllerBase from, PlayerControllerBase to, Action arrived)
	{
		_target = to.MyPlayerSettings.MyTransform;
		_arrived = arrived;
		_startPos = from.MyPlayerSettings.MyTransform.position;
		MyTransform.position = _startPos;
		_time = 0;
		base.Activate();
	}

	void Update()
	{
		_time += Time.deltaTime;
		// The target is followed each frame, so a moving target is still reached.
		float t = _time * Speed / Vector3.Distance(_startPos, _target.position);
		MyTransform.position = Vector3.Lerp(_startPos, _target.position, t);

		if (t >= 1)
		{
			if (_arrived != null)
				_arrived();
			Deactivate();
		}
	}
}
