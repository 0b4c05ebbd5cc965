/*
 * Runs the human player's turns through CoreManager UI calls. After activation CoreManager starts
 * the flow; OnReadyPlayerAction walks to cell 1 and reports ready 1 s later. Chosen dice are used
 * up unless they are the default die. DiceResult either moves the player or ends the round, with
 * messages for being near the end or being trapped. Call_EndRound_Event is overridden so every
 * round end in this class is polled every 0.1 s until IsAavailbleForMove holds. Freeze and
 * electricity end the current round at once, show a timer, and are counted down in Update.
 * PlayRound waits out any remaining time before starting a turn.
 */
using System.Collections.Generic;
using _RTL;
using UnityEngine;
using UnityEngine.UI;

public class LocalPlayerController : PlayerControllerBase
{
	/// <summary>
	/// Dice held by the player. GetDice caps the count and ThrowDice removes the ones used.
	/// </summary>
	private List<DiceDB.DiceInfo> _playerDices;
	private float _freezMaxTime;
	private float _timeUpdate;

	public bool IsHitting = false;
	private PlayerState _currentPlayerState = PlayerState.Idle;

	/// <summary>
	/// Electricity length and time elapsed. Update advances them, and PlayRound uses the remainder.
	/// </summary>
	private float electricityMaxTime;
	private float electricityUpdateTime;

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
	/// Unlike the AI, no default die is added and the ready step is not started here.
	/// CoreManager.LocalPlayerWantStartStaff takes over.
	/// </summary>
	public override void Activate(Vector3 pos, int id)
	{
		base.Activate(pos, id);
		_playerDices = new List<DiceDB.DiceInfo>();
		MyPlayerSettings.MyTransform.position = pos;
		CoreManager.Instance.LocalPlayerWantStartStaff(this);
	}

	public override void OnReadyPlayerAction()
	{
		MyPlayerMovement.WalkTo(1, GetAvailbeOffset(1), () =>
		{
			StartCoroutine(_waitForSetReady(1f));

        });
	}

	private System.Collections.IEnumerator _waitForSetReady(float s)
	{
		yield return new WaitForSeconds(s);
		base.OnReadyPlayerAction();
	}

	/// <summary>
	/// Adds a die only while Count + 1 &lt; MaxDice, so at most MaxDice - 1 are held. For example,
	/// with MaxDice 5, a fourth die is added (3 + 1 &lt; 5) but a fifth is rejected (4 + 1 is not
	/// below 5).
	/// </summary>
	public override void GetDice(DiceDB.DiceInfo dice)
	{
		if (PlayerDices.Count + 1 < DiceDB.Instance.MaxDice)
		{
			PlayerDices.Add(dice);
		}
		else
		{
			Debug.Log("Player's dices is full");
		}
	}

	/// <summary>
	/// Waits out the remaining freeze, then starts the round anyway. For example, a 5 s freeze with
	/// 2 s elapsed waits 3 s. Freeze is checked before electricity.
	/// </summary>
	public override void PlayRound()
	{
		if (IsFrozen)
		{
			var f = _freezMaxTime - _timeUpdate;
			StartCoroutine(WaitForFree(f));
			return;
		}

		if (IsElectriceted)
		{
			var f = electricityMaxTime - electricityUpdateTime;
			StartCoroutine(WaitForFree(f));
			return;
		}
		Call_StartRound_Event(this);
	}
    private System.Collections.IEnumerator WaitForFree(float y)
    {
        yield return new WaitForSeconds(y);
		Call_StartRound_Event(this);
	}

    /// <summary>
    /// A trapped or caged player sees the need-six message. Otherwise the message is hidden, and on
    /// cells 94–99 the distance to 100 is shown (cell 97 shows 3).
    /// </summary>
    public override void ThrowDice(DiceDB.DiceInfo dice)
	{
		if (!dice.IsDeafault)
		{
			PlayerDices.Remove(dice);
		}
		if (InTrap||InCage)
        {
			CoreManager.Instance.OnPlayerNotHaveSixToEnterGame();
        }
        else
        {
			CoreManager.Instance.OnHidePlayerNotHaveSixToEnterGame();
			if (CellNumber>=94&&CellNumber!=100)
            {
				CoreManager.Instance.ShowPlayerToEndNumber(100 - CellNumber);
            }
		}
		CoreManager.Instance.CameraDicingFrozen = true;
        CoreManager.Instance.ThrowDice(dice);
	}

	public override void DiceResult(int number)
	{
		CoreManager.Instance.HidePlayerToEndNumber();
		LastDiceResultNumber = number;
        if (!CoreManager.Instance.Players[Id-1].InGame)
        {
			CoreManager.Instance.OnHidePlayerNotHaveSixToEnterGame();
            CoreManager.Instance.Players[Id - 1].InGame = true;
        }

		// Exactly 6 frees the player. Any other result ends the round after 2 s without moving.
		if (InTrap)
		{
			if (number==6)
            {
				CoreManager.Instance.OnHidePlayerNotHaveSixToEnterGame();
                SetTrapFree();
            }
            else
            {
				StartCoroutine(WaitBeforeNotGoingToGame(2f));

			}
		}
		else if (InCage)
		{
			if (number == 6)
			{
				CoreManager.Instance.OnHidePlayerNotHaveSixToEnterGame();
				SetFreeImprisoned();
			}
			else
			{
				StartCoroutine(WaitBeforeNotGoingToGame(2f));

			}
		}
		else
		{
			// Overshoot check: CellNumber 97 with a roll of 5 gives 102 > 100. The message then
			// has '*' replaced by 3, there is no move, and the round ends when the message
			// callback runs.
			if (CellNumber >= 94 && CellNumber != 100 && CellNumber + number > 100)
			{
				SubDialogueSystem.Instance.ShowMessage(
					".ﯽﻨﻛ ىﺯﺎﺑ ﻭﺭ ﺖﺳﺎﺗ ﯽﻧﻮﺗ ﯽﻤﻧ".CHR() + System.Environment.NewLine +
					".ىﺭﺎﯿﺑ * ﺪﯾﺎﺑ ﻥﺪﺷ ﻩﺪﻧﺮﺑ ىﺍﺮﺑ".Replace("*", (100 - CellNumber).ToString()).CHR()
					, () =>
					{
						Call_EndRound_Event(this);
					}
					);
				return;
			}
			// The camera is released before the walk, and arrival reports with false.
			CoreManager.Instance.CameraDicingFrozen = false;
			MyPlayerMovement.WalkTo(CellNumber + number, GetAvailbeOffset(CellNumber + number), () =>
					{
						CoreManager.Instance.OnPlayerReachedCell(this, false);
					});
		}
	}

	/// <summary>
	/// The message is hidden as soon as the coroutine starts, before the wait.
	/// </summary>
	private System.Collections.IEnumerator WaitBeforeNotGoingToGame(float s)
    {
		CoreManager.Instance.OnHidePlayerNotHaveSixToEnterGame();

		yield return new WaitForSeconds(s);
		Call_EndRound_Event(this);

	}

	/// <summary>
	/// Each round end waits 0.1 s and retries while frozen, electrified or hit. In Freeze and
	/// GetElectricity this call runs before the flag is set, so its first check after 0.1 s still
	/// sees the status.
	/// </summary>
	public override void Call_EndRound_Event(PlayerControllerBase player)
	{
		StartCoroutine(WaitForEndRound(0.1f, player));
	}

	private System.Collections.IEnumerator WaitForEndRound(float s, PlayerControllerBase player)
	{
		yield return new WaitForSeconds(s);
		if (IsAavailbleForMove())
		{
			base.Call_EndRound_Event(player);
            }
		else
		{
			StartCoroutine(WaitForEndRound(0.1f, player));
		}
	}

	public override void OnNullChest()
	{
		StartCoroutine(waitForEndRound(1));
	}

	private System.Collections.IEnumerator waitForEndRound(float w)
	{
		yield return new WaitForSeconds(w);
		Call_EndRound_Event(this);
	}

	public override void GoOnMotor(int value)
	{
		IsOnMotor = true;
		MyPlayerMovement.GoOnMotorTo(CellNumber + value, GetAvailbeOffset(CellNumber + value), () =>
		{
			IsOnMotor = false;
			CoreManager.Instance.OnPlayerReachedCell(this, false);
		});
	}

	public override void FlyOnBaloonTo(int value)
	{
		IsOnBaloon = true;
		MyPlayerMovement.FlyOnBaloonTo(CellNumber + value, GetAvailbeOffset(CellNumber + value), () =>
		{
			IsOnBaloon = false;
			CoreManager.Instance.OnPlayerReachedCell(this, false);
		});
	}


	public override void DrinkEnergy(float value)
	{
		MyPlayerMovement.DrinkEnergy(value);
		OnNullChest();
	}

	/// <summary>
	/// The round ends after 1 s through OnNullChest. Unlike the AI, no dialogue is played.
	/// </summary>
	public override void Trap()
	{
		InTrap = true;
		MyPlayerMovement.Trap();
		OnNullChest();
	}

	public override void SetTrapFree()
	{
		InTrap = false;
		MyPlayerMovement.SetTrapFree();
		// Invoke looks the method up by name, so renaming OnNullChest would silently break this.
		// The round ends about 1.5 s later.
		Invoke("OnNullChest", 0.5f);
	}

	/// <summary>
	/// Same clamp as the AI: the target stays between 1 and the end cell.
	/// </summary>
	public override void GoWithTeleport(int number, Sprite sprite, System.Action<Transform> OnHide)
	{
		IsTeleporting = true;
		int c = Mathf.Max(1, CellNumber + number);
		c = Mathf.Min(c, Environment.Instance.GetEndCellNumber());

		MyPlayerMovement.GoWithTeleport(Environment.Instance.GetCell(c), GetAvailbeOffset(c), 0.7f, () =>
		{
			IsTeleporting = false;
			CoreManager.Instance.OnPlayerReachedCell(this, false);
		}, OnHide, sprite);
	}

	/// <summary>
	/// Does nothing, so no round end starts here.
	/// </summary>
	public override void GetCoin(int coin)
	{
    }

    /// <summary>
    /// The timer is shown only if an Ice item exists. The walk is cancelled and the round ends
    /// before the freeze flag and countdown start.
    /// </summary>
    public override void Freeze(float frozenTime)
	{
		var t = ItemDB.Instance.GetItemWithType(ItemType.Ice);
		if (t!=null)
        {
			CoreManager.Instance.ShowTimer(frozenTime, t.Sprite);

		}
		MyPlayerMovement.ResetWalkValue();
		OnGetTimingTrap();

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

	public override void GetHitByBullet(System.Action done)
	{
		IsHitting = true;
		MyPlayerMovement.ResetWalkValue();
		MyPlayerMovement.GetHitByBullet(() =>
		{
			IsHitting = false;
			if (done != null)
			{
				done();
			}
		});
	}
	/// <summary>
	/// Turns off the dice system and starts the round end. Used by both timed statuses.
	/// </summary>
	private void OnGetTimingTrap()
	{
		CoreManager.Instance.DeactiveDiceSystem();
		Call_EndRound_Event(this);
	}

	public override void SendElectricityTo(PlayerControllerBase player, float time, System.Action done)
	{
		MyPlayerMovement.SendElectricityTo(player.MyPlayerMovement, time, () =>
		{
			done();
			Call_EndRound_Event(this);
		});
	}

	/// <summary>
	/// The movement callback is empty. IsElectriceted is cleared by Update through
	/// SetFreeElectricity.
	/// </summary>
	public override void GetElectricity(float time)
	{

		var t = ItemDB.Instance.GetItemWithType(ItemType.Electric);
		if (t != null)
		{
			CoreManager.Instance.ShowTimer(time, t.Sprite);
        }
		OnGetTimingTrap();
		MyPlayerMovement.ResetWalkValue();

		electricityMaxTime = time;
		electricityUpdateTime = 0;
		IsElectriceted = true;
		MyPlayerMovement.GetElectricuted(time, () =>
		{
		});
	}

	public void SetFreeElectricity()
	{
		IsElectriceted = false;
	}

	/// <summary>
	/// The target is clamped to at least 1. Unlike the AI, the chase ends through
	/// OnPlayerReachedCell, so the landing cell is processed even when the player did not move.
	/// </summary>
	public override void ChaseByDog(int cell, System.Action OnEnd)
	{
		IsChasingByDog = true;
		int c = CellNumber + cell;
		c = Mathf.Max(c, 1);

		if (c == CellNumber)
		{
			EndChaseByDog(OnEnd);
			return;
		}
		MyPlayerMovement.ChaseByDog(c, GetAvailbeOffset(c), () =>
		{
			EndChaseByDog(OnEnd);

		});
	}

	private void EndChaseByDog(System.Action OnEnd)
    {
		IsChasingByDog = false;
		if (OnEnd != null)
		{
			OnEnd();
		}
		CoreManager.Instance.OnPlayerReachedCell(this, false);
	}

	/// <summary>
	/// Unlike the AI, this does not end the round itself.
	/// </summary>
	public override void SendCageTo(PlayerControllerBase player)
	{
		MyPlayerMovement.ResetWalkValue();
		player.GetImprisoned();
	}

	public override void GetImprisoned()
	{
		InCage = true;
		MyPlayerMovement.GetImprisoned();
	}

	/// <summary>
	/// The round ends after 0.2 s.
	/// </summary>
	public override void SetFreeImprisoned()
	{
		InCage = false;
		MyPlayerMovement.SetFreeImprisoned();
		StartCoroutine(WaitForCall_EndRoundEvent(0.2f));
	}

	private System.Collections.IEnumerator WaitForCall_EndRoundEvent(float s)
    {
		yield return new WaitForSeconds(s);
		Call_EndRound_Event(this);
	}

	public override bool IsAavailbleForAttack()
	{
		return !IsFrozen && !IsElectriceted && !InCage && !InTrap && !IsTeleporting && !IsChasingByDog &&
		       !IsOnBaloon && !IsOnMotor && !IsHitting && !InSelectingEnemyTarget
		       && CoreManager.Instance.Players[Id - 1].InGame && !CoreManager.Instance.Players[Id - 1].IsWin;
	}

	public override bool IsAavailbleForMove()
	{
		return !IsFrozen && !IsElectriceted && !IsHitting;
	}

	/// <summary>
	/// Unlike the AI version, IsHitting also blocks getting a cell.
	/// </summary>
	public override bool IsAvailbleForGetCell()
	{
		return !IsFrozen && !IsElectriceted && !IsHitting;
	}
    /// <summary>
    /// Both countdowns run side by side. Releasing a freeze also ends a round, while releasing
    /// electricity only clears its flag.
    /// </summary>
    private void Update()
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
		if (IsElectriceted)
		{
			if (electricityUpdateTime < electricityMaxTime)
				electricityUpdateTime += Time.deltaTime;
			else
			{
				SetFreeElectricity();
			}
		}
	}

	public override void ChangeTargetCamera(Transform target, Vector3 pos)
	{
		Debug.Log(name + ":" + target.position);
		CoreManager.Instance.ChangeTargetCamera(target, pos);
	}

	/// <summary>
	/// Skips when a clip is already playing. Otherwise it plays at once with the emoji: there is no
	/// random skip and no idle scheduling as in the AI.
	/// </summary>
	public override void PlayDialogue(CharacterAudioState state)
	{
		Debug.Log(state);
		if (MyPlayerSettings.MyAudioSource.isPlaying)
		{
			return;
		}
		var clip = MyPlayerSettings.MyAudio.GetAudioPart(state).GetAudioClip();
		if (MyPlayerSettings.MyAudioSource != null)
		{
			MyPlayerSettings.MyAudioSource.clip = clip;
			MyPlayerSettings.MyAudioSource.Play();
			CoreManager.Instance.ShowPlayerEmoji(Id - 1, state);
		}
	}
}
