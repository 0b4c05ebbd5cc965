using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 
/// Base of the players' controllers (a local player or an AI): what CoreManager asks of a player
/// and what every controller tells CoreManager
/// 
/// </summary>
public abstract class PlayerControllerBase : MonoBehaviour
{
	#region defenition of variables

	/// <summary>
	/// 1-based: the player is CoreManager.Instance.Players[Id - 1]
	/// </summary>
	[HideInInspector]
	public int Id;
	[HideInInspector]
	public PlayerSettings MyPlayerSettings;
	[HideInInspector]
	public PlayerMovementBase MyPlayerMovement;

	public int LastDiceResultNumber;

	public bool InTrap;
	public bool InCage;
	public bool IsFrozen;
	public bool IsElectriceted;
	public bool IsTeleporting;
	public bool IsChasingByDog;
	public bool IsOnBaloon;
	public bool IsOnMotor;
	public bool InSelectingEnemyTarget;

	#endregion

	public int CellNumber
	{
		get { return MyPlayerMovement.cellNumber; }
	}

	public int FloorNumber
	{
		get { return MyPlayerMovement.floorNumber; }
	}

	public abstract PlayerState CurrentPlayerState { get; set; }

	public abstract List<DiceDB.DiceInfo> PlayerDices { get; set; }

	#region Start

	public virtual void Activate(Vector3 pos, int id)
	{
		Id = id;
		MyPlayerSettings = GetComponent<PlayerSettings>();
		MyPlayerMovement = GetComponent<PlayerMovementBase>();
		MyPlayerMovement.MyController = this;
	}

	/// <summary>
	/// The player stands ready on the board
	/// </summary>
	public virtual void OnReadyPlayerAction()
	{
		CoreManager.Instance.OnPlayerReady(this);
	}

	#endregion

	#region Round

	public void Call_StartRound_Event(PlayerControllerBase player)
	{
		CoreManager.Instance.OnPlayerStartRound(player);
	}

	public virtual void Call_EndRound_Event(PlayerControllerBase player)
	{
		CoreManager.Instance.OnPlayerEndRound(player);
	}

	public abstract void PlayRound();

	public abstract void ThrowDice(DiceDB.DiceInfo dice);

	public abstract void DiceResult(int number);

	public abstract void OnNullChest();

	#endregion

	#region Items

	public abstract void GetDice(DiceDB.DiceInfo dice);

	public abstract void GoOnMotor(int value);

	public abstract void FlyOnBaloonTo(int value);

	public abstract void DrinkEnergy(float value);

	public abstract void Trap();

	public abstract void SetTrapFree();

	public abstract void GoWithTeleport(int number, Sprite sprite, System.Action<Transform> OnHide);

	public abstract void GetCoin(int coin);

	public abstract void Freeze(float frozenTime);

	public abstract void ShootPlayer(PlayerControllerBase player, System.Action done);

	public abstract void GetHitByBullet(System.Action done);

	public abstract void SendElectricityTo(PlayerControllerBase player, float time, System.Action done);

	public abstract void GetElectricity(float time);

	/// <summary>
	/// The sent light reached its target: the target gets the electricity
	/// </summary>
	public void OnArrivedLightToPlayer(PlayerControllerBase target, float time)
	{
		target.GetElectricity(time);
	}

	public abstract void ChaseByDog(int cell, System.Action OnEnd);

	public abstract void SendCageTo(PlayerControllerBase player);

	public abstract void GetImprisoned();

	public abstract void SetFreeImprisoned();

	#endregion

	#region States

	public abstract bool IsAavailbleForAttack();

	public abstract bool IsAavailbleForMove();

	public abstract bool IsAvailbleForGetCell();

	#endregion

	#region Tools

	/// <summary>
	/// The player's place on a cell: one of the cell's four offsets, else the board's default ones, chosen by Id
	/// </summary>
	public Vector3 GetAvailbeOffset(int cell)
	{
		Cell c = Environment.Instance.GetCell(cell);
		if (c != null && c.Offset.IsUsable())
		{
			return c.Offset.poses[Id - 1];
		}
		return Environment.Instance.DefaultOffset.poses[Id - 1];
	}

	/// <summary>
	/// The player's cell changed: the radar ranks the players again
	/// </summary>
	public void ChangeCellFlag()
	{
		CoreManager.Instance.RefreshRadar();
	}

	public abstract void ChangeTargetCamera(Transform target, Vector3 pos);

	public abstract void PlayDialogue(CharacterAudioState state);

	#endregion
}
