using System;
using UnityEngine;

/// <summary>
/// 
/// this script will move around all the playes (CPU or Real Player)
/// 
/// </summary>
[RequireComponent(typeof(PlayerSettings))]
public abstract class PlayerMovementBase : MonoBehaviour
{
    //////////////////////////////////// normal fields

    #region defenition of variables

    [HideInInspector]
    public PlayerControllerBase MyController = null;

    public int _cell = 0;
    public int floorNumber = 0;
    public int _targetCellNumber = 0;

    public float electricityTimeExpire;
    public float electricityTimeExpireCurrent;

    private float _zDeafault;

    #endregion

    protected virtual void Start()
    {
        myPlayerSettings = GetComponent<PlayerSettings>();
        _zDeafault = myPlayerSettings.MyTransform.position.z;
    }

    public int cellNumber
    {
        get
        {
            return _cell;
        }
        set
        {
            if (value != _cell)
            {
                _cell = value;
                if (MyController != null)
                    MyController.ChangeCellFlag();
            }
        }
    }

    public int TargetCellNumber
    {
        get
        {
            return _targetCellNumber;
        }
        set
        {
            if (value != _targetCellNumber)
            {
                _targetCellNumber = value;
                if (MyController != null)
                    MyController.ChangeCellFlag();
            }
        }
    }

    public float Z2
    {
        get
        {
            return _zDeafault;
        }
    }

    public Vector3 GetVectorWitchZ(Vector3 pos)
    {
        pos.z = Z2;
        return pos;
    }

    public PlayerSettings myPlayerSettings;

    /// <summary>
    /// 
    /// this function will walk player to the cell
    /// 
    /// </summary>
    public abstract void WalkTo(int cellNumber, Vector3 offset, Action OnEnd);

    /// <summary>
    /// When change cell which player is, we should reset the walkover position of that cell and the neighbore cells
    /// </summary>
    public abstract void ResetWalkValue();

    /// <summary>
    /// 
    /// this function will run the player to the cell
    /// 
    /// </summary>
    public abstract void RunTo(int cellNumber, Vector3 offset, Action OnEnd);

    public abstract void ChaseByDog(int cellNumber, Vector3 offset, Action OnEnd);

    /// <summary>
    /// Trup for environment
    /// </summary>
    public abstract void Trap();

    public abstract void SetTrapFree();
    /// <summary>
    /// Fall player from a cell to ground or another cell for specified number of floors
    /// </summary>
    /// <param name="numberOfFloor">Number of floors that player fall</param>
    public abstract void FallToFloor(int numberOfFloor, Vector3 offset, Action OnFallEnd = null);

    public abstract void Celebrate();
    public abstract void EndCelebrate();

    public abstract void SadFace();
    public abstract void EndSadFace();

    public abstract bool IsFrozen { get; set; }
    public abstract void Freeze();

    public abstract void UnFreeze();

    public abstract bool IsEnergic { get; set; }

    public abstract void DrinkEnergy(float time);

    public abstract void SendElectricityTo(PlayerMovementBase player, float time, Action done);

    public abstract void ShootPlayer(PlayerMovementBase player, Action done);

    public abstract void GoOnMotorTo(int numberTarget, Vector3 offset, Action OnEnd);

    public abstract void FlyOnBaloonTo(int numberOfCell, Vector3 offset, Action Done = null);

    public abstract void GetHitByBullet(Action done);

    public abstract void GetElectricuted(float time, Action end);

    public abstract void OpenChest();

    /// <summary>
    /// use teleport
    /// </summary>
    /// <param name="cell">Cell that player go</param>
    public abstract void GoWithTeleport(Cell cell, Vector3 offset, float waitTime, Action OnEnd,Action<Transform> playerHide, Sprite sprite);

    public abstract void GetImprisoned();

    public abstract void SetFreeImprisoned();
}
