/*
 * Runs a computer-controlled player's turns without any input. After activation it waits a random
 * 1–2 seconds, walks to cell 1, and then reports ready through the base class. Most turn-affecting
 * calls end in one of two ways: CoreManager.OnPlayerReachedCell from a movement callback, or
 * Call_EndRound_Event, usually after a short coroutine delay. Status flags shared with the base
 * class (IsFrozen, IsElectriceted, InTrap, InCage and the transport flags), plus IsHitting here,
 * decide whether PlayRound skips the turn and what the IsAavailble checks return. Update counts
 * down a freeze, and PlayDialogue adds random voice lines and keeps idle chatter going.
 */
using System.Collections.Generic;
using _RTL;
using UnityEngine;

public class AIPlayerController : PlayerControllerBase
{
	/// <summary>
	/// Recreated in Activate, where it always starts with the first entry of DiceDB.Dices. GetDice
	/// never adds to it.
	/// </summary>
	private List<DiceDB.DiceInfo> _playerDices;
	private PlayerState _currentPlayerState = PlayerState.Idle;
	/// <summary>
	/// True from the start of walk until the WalkTo callback runs. While it is true, GetHitByBullet
	/// ignores the hit. OffLerping clears it.
	/// </summary>
	public bool IsWalking = false;
	/// <summary>
	/// Freeze length and time elapsed so far. Update advances _timeUpdate until it reaches
	/// _freezMaxTime.
	/// </summary>
	private float _freezMaxTime;
	private float _timeUpdate;

	/// <summary>
	/// True while the bullet-hit animation runs. It makes PlayRound skip the turn and blocks the
	/// move and attack checks.
	/// </summary>
	public bool IsHitting = false;

	/// <summary>
	/// Handle to the pending idle-dialogue coroutine. PlayDialogue stops it before starting a new
	/// one, so at most one is pending.
	/// </summary>
	private Coroutine waitForSayDialog;
	private float waitTimeToSay;
	public override PlayerState CurrentPlayerState
	{
		get { return _currentPlayerState; }
		set { _currentPlayerState = value; }
	}

	public override List<DiceDB.DiceInfo> PlayerDices
	{
		get { return _playerDices; }
		set { _playerDices = value; }
	}

	/// <summary>
	/// base.Activate runs first. The dice list is then replaced, the position is set directly, and
	/// the movement counters are reset to cell 0, floor 0 before the walk to cell 1 starts.
	/// </summary>
	public override void Activate(Vector3 pos, int id)
	{
		base.Activate(pos, id);
		_playerDices = new List<DiceDB.DiceInfo>();
		MyPlayerSettings.MyTransform.position = pos;
		PlayerDices.Add(DiceDB.Instance.Dices[0]);
		MyPlayerMovement.cellNumber = 0;
		MyPlayerMovement.floorNumber = 0;
		OnReadyPlayerAction();
	}

	public override void OnReadyPlayerAction()
	{
		StartCoroutine(waitForSetReady(Random.Range(1f, 2f)));
	}

	private bool chancy = false;
	private System.Collections.IEnumerator waitForSetReady(float s)
	{
		yield return new WaitForSeconds(s);
		// The base ready notification is sent only after the walk to cell 1 has finished.
		walk(1, GetAvailbeOffset(1), () =>
		{
			base.OnReadyPlayerAction();
		});
	}

	/// <summary>
	/// The AI discards received dice and only ends its round after 0.5 s.
	/// </summary>
	public override void GetDice(DiceDB.DiceInfo dice)
	{
		StartCoroutine(waitForCall_endround(0.5f));
	}

	public override void PlayRound()
	{
		// A frozen, electrified or hit player loses the turn: the round ends after 0.5 s instead
		// of starting.
		if (IsFrozen||IsElectriceted||IsHitting)
		{
			StartCoroutine(waitForCall_endround(0.5f));
			return;
		}
		Call_StartRound_Event(this);
	}

	public override void ThrowDice(DiceDB.DiceInfo dice)
	{
		CoreManager.Instance.CameraDicingFrozen = true;
		CoreManager.Instance.ThrowDice(dice);
	}

	public override void DiceResult(int number)
	{
		LastDiceResultNumber = number;
		// Players is indexed by Id - 1, so Ids start at 1. The first result of any value marks the
		// player as in game.
		if (!CoreManager.Instance.Players[Id - 1].InGame)
		{
			CoreManager.Instance.Players[Id - 1].InGame = true;
			if (Random.value < 0.2f)
			{
				PlayDialogue(CharacterAudioState.Laugh);
			}
		}

		// A trapped or caged player needs exactly 6. Getting free ends the round inside
		// SetTrapFree or SetFreeImprisoned; any other number ends the round after 0.5 s without
		// moving.
		if (InTrap)
		{
			if (number == 6)
			{
				SetTrapFree();
			}
			else
			{
				if (Random.value < 0.5f)
				{
					PlayDialogue(CharacterAudioState.Cry);
				}
				StartCoroutine(waitForCall_endround(0.5f));
			}
		}
		else if (InCage)
		{
			if (number == 6)
			{
				SetFreeImprisoned();
			}
			else
			{
				if (Random.value < 0.5f)
				{
					PlayDialogue(CharacterAudioState.Cry);
				}
				StartCoroutine(waitForCall_endround(0.5f));
			}
		}
		else
		{
			// For example, CellNumber 10 and a roll of 4 walk to cell 14, and arrival reports to
			// CoreManager with true (the local player passes false).
			if (Random.value < 0.5f&&number>5)
			{
				PlayDialogue(CharacterAudioState.Mock);
			}
			walk(CellNumber + number, GetAvailbeOffset(CellNumber + number), () =>
			{
				CoreManager.Instance.OnPlayerReachedCell(this, true);
			});
		}
    }

    /// <summary>
    /// Wraps WalkTo so IsWalking stays true until arrival, then runs end if it is not null.
    /// </summary>
    void walk(int numberC,Vector3 offset,System.Action end)
    {
		IsWalking = true;
		MyPlayerMovement.WalkTo(numberC, offset, () =>
		{
			IsWalking = false;
			if (end != null)
			{
				end();
			}
		});
	}

	public override void OnNullChest()
	{
		StartCoroutine(waitForEndRound(1));
	}

	/// <summary>
	/// Fixed-delay round end, used by OnNullChest and DrinkEnergy (1 s).
	/// </summary>
	private System.Collections.IEnumerator waitForEndRound(float w)
	{
		yield return new WaitForSeconds(w);
		Call_EndRound_Event(this);
	}

	/// <summary>
	/// IsOnMotor keeps the player out of IsAavailbleForAttack until it arrives.
	/// </summary>
	public override void GoOnMotor(int value)
	{
		IsOnMotor = true;
		MyPlayerMovement.GoOnMotorTo(CellNumber + value, GetAvailbeOffset(CellNumber + value), () =>
		{
			IsOnMotor = false;
			CoreManager.Instance.OnPlayerReachedCell(this, true);
		});
		PlayDialogue(CharacterAudioState.Laugh);
	}

	public override void FlyOnBaloonTo(int value)
	{
		IsOnBaloon = true;
		MyPlayerMovement.FlyOnBaloonTo(CellNumber + value, GetAvailbeOffset(CellNumber + value), () =>
		{
			IsOnBaloon = false;
			CoreManager.Instance.OnPlayerReachedCell(this, true);
		});
		PlayDialogue(CharacterAudioState.Laugh);
	}

	public override void DrinkEnergy(float value)
	{
		MyPlayerMovement.DrinkEnergy(value);
		OnNullChest();
	}

	public override void Trap()
	{
		if (Random.value < 0.5f)
		{
			PlayDialogue(CharacterAudioState.Cry);
		}
		else
		{
			PlayDialogue(CharacterAudioState.Oops);
		}
		InTrap = true;
		MyPlayerMovement.Trap();
		StartCoroutine(waitForCall_endround(1f));
	}

	public override void SetTrapFree()
	{
		InTrap = false;
		MyPlayerMovement.SetTrapFree();
		StartCoroutine(waitForCall_endround(0.5f));
	}

	/// <summary>
	/// The target is clamped to the range 1 to the end cell. For example, CellNumber 3 with number
	/// -5 gives -2, which becomes 1.
	/// </summary>
	public override void GoWithTeleport(int number, Sprite sprite, System.Action<Transform> OnHide)
	{
		IsTeleporting = true;
		int c = Mathf.Max(1, CellNumber + number);
		c = Mathf.Min(c, Environment.Instance.GetEndCellNumber());

		MyPlayerMovement.GoWithTeleport(Environment.Instance.GetCell(c), GetAvailbeOffset(c), 0.7f,
			() =>
			{
				IsTeleporting = false;
				CoreManager.Instance.OnPlayerReachedCell(this, true);
			}, OnHide, sprite);
		PlayDialogue(CharacterAudioState.Laugh);
    }

	public override void Freeze(float frozenTime)
	{
		if (Random.value < 0.5f)
		{
			PlayDialogue(CharacterAudioState.Cry);
		}
		else
		{
			PlayDialogue(CharacterAudioState.Oops);
		}
		// Update counts _timeUpdate up to frozenTime and then calls OnFreeze, which ends the
		// round.
		_freezMaxTime = frozenTime;
		_timeUpdate = 0;
		IsFrozen = true;
		MyPlayerMovement.Freeze();
	}

	public void OnFreeze()
	{
		MyPlayerMovement.UnFreeze();
		IsFrozen = false;
		Call_EndRound_Event(this);
	}

	public override void GetCoin(int coin)
	{
		StartCoroutine(waitForCall_endround(0.5f));
	}

	public override void ShootPlayer(PlayerControllerBase player, System.Action done)
	{
		MyPlayerMovement.ShootPlayer(player.MyPlayerMovement, () =>
		{
			if (done != null)
			{
				done();
			}
		});
	}

	/// <summary>
	/// A player who is walking is not hit: done runs at once and the flag is cleared. Otherwise the
	/// walk is cancelled, and done runs only after the hit animation.
	/// </summary>
	public override void GetHitByBullet(System.Action done)
	{
		IsHitting = true;
		if (IsWalking)
		{
			if (done != null)
			{
				done();
			}
			IsHitting = false;
			return;
		}
		OffLerping();
		MyPlayerMovement.GetHitByBullet(() =>
		{
			if (Random.value < 0.5f)
			{
				PlayDialogue(CharacterAudioState.Cry);
			}
			else
			{
				PlayDialogue(CharacterAudioState.Angry);
			}
			IsHitting = false;
			if (done != null)
			{
				done();
			}
		});
	}

	/// <summary>
	/// The sender's round ends only after the electricity effect on the target has finished.
	/// </summary>
	public override void SendElectricityTo(PlayerControllerBase player, float time, System.Action done)
	{
		MyPlayerMovement.SendElectricityTo(player.MyPlayerMovement, time, () =>
		{
			done();
			Call_EndRound_Event(this);
		});
	}

	/// <summary>
	/// This does not end a round. IsElectriceted is cleared by the movement callback once the time
	/// has run out.
	/// </summary>
	public override void GetElectricity(float time)
	{
		if (Random.value < 0.5f)
		{
			PlayDialogue(CharacterAudioState.Cry);
		}
		else
		{
			PlayDialogue(CharacterAudioState.Angry);
		}
		OffLerping();
		IsElectriceted = true;
		MyPlayerMovement.GetElectricuted(time, () => { IsElectriceted = false; });
	}

	/// <summary>
	/// The target is clamped to at least 1. For example, CellNumber 2 with cell -5 gives 1. If the
	/// target equals the current cell, the chase finishes at once. The round ends directly, without
	/// OnPlayerReachedCell.
	/// </summary>
	public override void ChaseByDog(int cell, System.Action OnEnd)
	{
		IsChasingByDog = true;
		int c = CellNumber + cell;
		c = Mathf.Max(c, 1);

		if (c == CellNumber)
		{
			IsChasingByDog = false;
			if (OnEnd != null)
			{
				OnEnd();
			}
			Call_EndRound_Event(this);
			return;
		}

		if (Random.value < 0.5f)
		{
			PlayDialogue(CharacterAudioState.Cry);
		}
		else
		{
			PlayDialogue(CharacterAudioState.Oops);
		}
		MyPlayerMovement.ChaseByDog(c, GetAvailbeOffset(c), () =>
		{
			if (Random.value < 0.5f)
			{
				PlayDialogue(CharacterAudioState.Cry);
			}
			else
			{
				PlayDialogue(CharacterAudioState.Oops);
			}
			IsChasingByDog = false;
			if (OnEnd != null)
			{
				OnEnd();
			}
			Call_EndRound_Event(this);
		});
	}

    /// <summary>
    /// Cages the other player, then ends this player's own round after 0.5 s.
    /// </summary>
    public override void SendCageTo(PlayerControllerBase player)
    {
		OffLerping();
		player.GetImprisoned();
        StartCoroutine(waitForCall_endround(0.5f));
	}

	/// <summary>
	/// No round end here. The cage lasts until a later DiceResult of 6.
	/// </summary>
	public override void GetImprisoned()
	{
		if (Random.value < 0.5f)
		{
			PlayDialogue(CharacterAudioState.Cry);
		}
		else
		{
			PlayDialogue(CharacterAudioState.Angry);
		}
		InCage = true;
		MyPlayerMovement.GetImprisoned();
	}

	private System.Collections.IEnumerator waitForCall_endround(float s)
	{
		yield return new WaitForSeconds(s);
		Call_EndRound_Event(this);
	}

	public override void SetFreeImprisoned()
	{
		InCage = false;
		MyPlayerMovement.SetFreeImprisoned();
		StartCoroutine(waitForCall_endround(0.5f));
    }

    /// <summary>
    /// A player is a valid target only when no status or transport flag is set and CoreManager
    /// lists it as in game and not won.
    /// </summary>
    public override bool IsAavailbleForAttack()
    {
        return !IsFrozen && !IsElectriceted && !InCage && !InTrap && !IsTeleporting && !IsChasingByDog &&
		       !IsOnBaloon && !IsOnMotor && !InSelectingEnemyTarget && !IsHitting
		       && CoreManager.Instance.Players[Id - 1].InGame && !CoreManager.Instance.Players[Id - 1].IsWin;
    }

    public override bool IsAavailbleForMove()
    {
		return !IsFrozen && !IsElectriceted && !IsHitting;
    }

	/// <summary>
	/// Unlike the move check, IsHitting does not block getting a cell.
	/// </summary>
	public override bool IsAvailbleForGetCell()
	{
		return !IsFrozen && !IsElectriceted;
	}

	/// <summary>
	/// Half of all calls play nothing. Otherwise the idle timer restarts with an integer delay of
	/// 5–29 s (the int overload excludes 30), the clip is assigned now, and playback starts after
	/// 1–2.5 s.
	/// </summary>
	public override void PlayDialogue(CharacterAudioState state)
	{
		if (Random.value > 0.5f)
		{
			return;
		}
		var clip = MyPlayerSettings.MyAudio.GetAudioPart(state).GetAudioClip();
		if (MyPlayerSettings.MyAudioSource != null)
		{
			if (waitForSayDialog != null)
			{
				StopCoroutine(waitForSayDialog);
			}
			waitTimeToSay = Random.Range(5, 30);
			waitForSayDialog = StartCoroutine(WaitForSayDialogCorotine(waitTimeToSay));
			MyPlayerSettings.MyAudioSource.clip = clip;
			StartCoroutine(WaitForPlay(Random.Range(1f, 2.5f), state));
		}
	}

	private System.Collections.IEnumerator WaitForPlay(float s, CharacterAudioState state)
	{
		yield return new WaitForSeconds(s);
		MyPlayerSettings.MyAudioSource.Play();
		CoreManager.Instance.ShowPlayerEmoji(Id - 1, state);
	}

	/// <summary>
	/// Picks one of six states evenly. PlayDialogue then reschedules this coroutine, so idle lines
	/// keep chaining.
	/// </summary>
	private System.Collections.IEnumerator WaitForSayDialogCorotine(float s)
	{
		yield return new WaitForSeconds(s);
		int r = Random.Range(0, 6);
		switch (r)
		{
			case 0:
				PlayDialogue(CharacterAudioState.Angry);
				break;
			case 1:
				PlayDialogue(CharacterAudioState.Cry);
				break;
			case 2:
				PlayDialogue(CharacterAudioState.Laugh);
				break;
			case 3:
				PlayDialogue(CharacterAudioState.Like);
				break;
			case 4:
				PlayDialogue(CharacterAudioState.Mock);
				break;
			case 5:
				PlayDialogue(CharacterAudioState.Oops);
				break;
		}
	}

	/// <summary>
	/// OnFreeze clears IsFrozen, so the release fires only once per freeze.
	/// </summary>
	void Update()
	{
		if (IsFrozen)
		{
			if (_timeUpdate < _freezMaxTime)
				_timeUpdate += Time.deltaTime;
			else
			{
				OnFreeze();
			}
		}
	}

	/// <summary>
	/// The AI never moves the camera.
	/// </summary>
	public override void ChangeTargetCamera(Transform target, Vector3 pos)
	{
	}

	/// <summary>
	/// Cancels any walk in progress. It runs before a hit, electricity, or sending a cage.
	/// </summary>
	public void OffLerping()
	{
		IsWalking = false;
		MyPlayerMovement.ResetWalkValue();
	}
}
