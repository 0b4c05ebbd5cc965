/*
 * Moves one player character across a grid of numbered cells stacked in floors: walking, running,
 * riding a motor, floating on a balloon, falling and teleporting, plus freeze, energy, trap, cage,
 * shooting and electricity effects. Walk, run and motor requests pick a target cell and climb or
 * descend one floor at a time through each floor's UpPos and DownPos, calling themselves again
 * after every hop until they reach the target floor, then move sideways to the cell. Walk, run,
 * motor, fall and balloon motions each keep their own start, target, elapsed time and completion
 * callback in fields. Update advances whichever lerp flag is set and fires that callback on
 * arrival, and it also ticks the energy and electricity timers. Animation-driven steps chain
 * through events subscribed in Start, Invoke by name and coroutines.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovement : PlayerMovementBase
{
    // Walk Variable
    public PlayerMovement PlayerTarget;
    /// <summary>
    /// Set by EndWalking and cleared by WalkTo; while it is set, the next _walkTo call snaps to the
    /// current cell and finishes instead of moving.
    /// </summary>
    bool endingWalk;
    int startCellNumberCatch;
    int _targetCellNumberCatch;
    bool _activeMovingSystem;
    bool isWalking;
    /// <summary>
    /// Callback of the current walk request, invoked by EndWalking when a walk is cut short and
    /// cleared on normal arrival so it cannot fire twice.
    /// </summary>
    System.Action OnWalkActionEnd;
    /// <summary>
    /// While true, Update moves the player from _walkStartPos toward _walkTargetPos and fires
    /// _walkDone on arrival.
    /// </summary>
    bool walkLerping;
    Vector3 _walkStartPos, _walkTargetPos;
    float _walkTime;
    System.Action _walkDone;

    /// <summary>
    /// Shortcut to the settings' transform; SetPos and every lerp in Update write this same
    /// transform.
    /// </summary>
    public Transform MyTransform 
    { 
        get 
        {
            return myPlayerSettings.MyTransform;
        }
    }


    // Run Variables
    bool isRunning;
    /// <summary>
    /// Run lerp state, mirroring the walk fields and advanced by Update.
    /// </summary>
    bool runLerping;
    Vector3 _runStartPos, _runTargetPos;
    float _runTime;
    System.Action _runDone;
    int _targetCellNumberCatchRun;
    bool _activeMovingSystemRun;
    System.Action OnEndRunning;
    /// <summary>
    /// Run counterpart of endingWalk: set by EndRunning, cleared by RunTo.
    /// </summary>
    bool endingRun;

    // Falling Variable
    System.Action OnFalled;
    int fallFloorTarget, fallCellFloorTarget;
    Vector3 fallFloorTargetPos, fallFloorStartPos;
    /// <summary>
    /// Fall lerp state; the landing cell itself is carried in TargetCellNumber.
    /// </summary>
    bool fallLerping;
    float fallTime;
    int _offsetIndex;

    // Freeze system
    bool isFrozen;

    //Energy System
    bool isEnergic;
    float EnergyDrinkTime;
    float currentEnergyTime;

    //Elecrticiity
    PlayerMovementBase _playerElectriced;
    float _playerElectricedTime;
    System.Action _sendElectricityToDone;

    // Shoot
    System.Action _shootPlayerDone;
    PlayerMovementBase _playerShooted;

    // With Motor
    Motor _myMotor;
    System.Action _motorOnEnd;

    // with Motor WalkTo
    Vector3 _WithMotorTargetOffsetCatch;
    int _WithMotortargetCellNumberCatch;
    /// <summary>
    /// Motor lerp state; the cached target cell and offset above are what _goOnMotor rides to.
    /// </summary>
    bool WithMotorwalkLerping;
    Vector3 _WithMotorwalkStartPos, _WithMotorwalkTargetPos;
    float _WithMotorwalkTime;
    System.Action _WithMotorwalkDone;

    // Flyy On Baloon
    System.Action OnBaloonDone;
    int baloonFlyFloorTarget;
    int baloonCellFloorTarget;
    int baloonCellNumber;
    Vector3 baloonFlyFloorTargetPos;
    Vector3 baloonFloorStartPos;
    bool baloonLerping;
    float baloonTime;
    


    int _baloonTargetOffsetIndex;
    System.Action _getHitByBulletAction;

    // Electriceity
    public bool IsElectriceited;

    public bool IsFall;


    // Start
    private void Start()
    {
        base.Start();

        // Energy only switches on through MyGhoti_OnEndAnimation, and the detonator is only hidden
        // through MyPlungerDetonator_OnEnd, so both subscriptions are needed for those features to
        // finish.
        myPlayerSettings.MyGhoti.OnEndAnimation += MyGhoti_OnEndAnimation;
        myPlayerSettings.MyPlungerDetonator.OnEnd += MyPlungerDetonator_OnEnd;


    }


    #region Walk

    /// <summary>
    /// Cuts a walk short by finding the cell under the current position. When a cell is found, it
    /// snaps onto it, syncs floor, cell and target numbers, stops the lerp and walk animation, and
    /// runs the pending walk callback once. Setting endingWalk makes any later _walkTo re-entry
    /// before a new WalkTo finish on this cell. When no cell is found, nothing changes and the walk
    /// goes on.
    /// </summary>
    private void EndWalking()
    {
        int floor = 0;
        // FindCellWithPos reports the floor through the callback; floor stays 0 if the callback is
        // never invoked.
        CellBase now = Environment.Instance.FindCellWithPos(MyTransform.position, (int tempFloor) => { floor = tempFloor; });

        if (now != null)
        {
            SetCorrectDirection();

            floorNumber = floor;
            cellNumber = now.Number;
            TargetCellNumber = cellNumber;

            isWalking = false;

            walkLerping = false;
            _walkTime = 0;

            SetPos(now.MyTransform.position);
            myPlayerSettings.CharcterAniamtor.SetBool("Walk", false);


            if (OnWalkActionEnd != null) 
            {
                OnWalkActionEnd();
                OnWalkActionEnd = null;
            }

            endingWalk = true;

        }
    }

    /// <summary>
    /// Clears endingWalk so an earlier EndWalking does not end this request at once, and remembers
    /// OnEnd for EndWalking before starting the recursive step.
    /// </summary>
    public override void WalkTo(int targetCellNumber, Vector3 offset, System.Action OnEnd = null)
    {
        endingWalk = false;

        OnWalkActionEnd = OnEnd;
        _walkTo(targetCellNumber, offset, OnEnd);
    }
    /// <summary>
    /// Recursive step of a walk. Each call finishes (after EndWalking, past the last cell, or
    /// already on the target), hands over to RunTo while energic, changes one floor and calls
    /// itself again, or walks sideways to the cell plus offset once on the target floor. For
    /// example, from floor 0 to a cell on floor 2 it runs GoFloorNumber(1), re-enters, runs
    /// GoFloorNumber(2), re-enters, then walks.
    /// </summary>
    private void _walkTo(int targetCellNumber, Vector3 offset, System.Action OnEnd = null)
    {
        if (endingWalk)
        {
            floorNumber = Environment.Instance.GetFloorNumber(cellNumber);
            SetPos(Environment.Instance.GetCell(cellNumber).MyTransform.position);

            Debug.Log("Cell", Environment.Instance.GetCell(cellNumber));
            endingWalk = false;


            if (OnEnd != null)
            {
                OnEnd();
                Debug.Log("action");
            }

            return;
        }

        // While the energy drink is active the whole request becomes a run, and RunTo then owns
        // OnEnd.
        if (IsEnergic)
        {
            RunTo(targetCellNumber, offset, OnEnd);
            return;
        }




        // Targets beyond the last cell are refused, and OnEnd runs immediately with no movement.
        if (targetCellNumber > Environment.Instance.GetEndCellNumber())
        {
            if (OnEnd != null)
                OnEnd();
            return;
        }
        // Already on the target: snap onto the cell position, ignoring offset, and finish.
        if (targetCellNumber == cellNumber)
        {
            SetPos(Environment.Instance.GetCell(cellNumber).MyTransform.position);
            endingWalk = false;

            if (OnEnd != null)
                OnEnd();
            return;
        }

        int floor = Environment.Instance.GetFloorNumber(targetCellNumber);

        OnWalkActionEnd = OnEnd;

        isWalking = true;
        TargetCellNumber = targetCellNumber;

        _targetCellNumberCatch = targetCellNumber;
        _activeMovingSystem = true;




        // GetFloorNumber returns -1 for a cell it cannot place; then no branch runs and no
        // movement starts.
        if (floor != -1)
        {

            if (floor > floorNumber)
            {
                GoFloorNumber(floorNumber + 1, () => { _walkTo(targetCellNumber, offset, OnEnd); });
            }
            else if (floor < floorNumber)
            {
                GoFloorNumber(floorNumber - 1, () => { _walkTo(targetCellNumber, offset, OnEnd); });
            }
            else
            {
                WalkToThisPos(GetVectorWitchZ(Environment.Instance.GetCell(targetCellNumber).MyTransform.position) + offset, () =>
                {

                    // The cell number is committed and OnWalkActionEnd cleared before OnEnd runs,
                    // so a later EndWalking cannot call the same callback a second time.
                    SetCorrectDirection();
                    OnWalkActionEnd = null;
                    cellNumber = targetCellNumber;
                    isWalking = false;

                    if (OnEnd != null)
                        OnEnd();
                });
            }

        }



    }




    /// <summary>
    /// Makes one hop toward targetFloor: it walks to this floor's UpPos when going up or DownPos
    /// when going down, then jumps to the opposite point on targetFloor and updates floorNumber
    /// before calling done. Callers pass floorNumber plus or minus 1. done is invoked without a
    /// null check, so a callback is required.
    /// </summary>
    public void GoFloorNumber(int targetFloor, System.Action done = null)
    {
        if (targetFloor == floorNumber)
        {
            done();
            return;
        }

        if (targetFloor > floorNumber)
        {
            WalkToThisPos(GetVectorWitchZ(Environment.Instance.Floors[floorNumber].UpPos.position), () =>
            {
                SetPos(GetVectorWitchZ(Environment.Instance.Floors[targetFloor].DownPos.position));
                floorNumber = targetFloor;

                done();
            });

        }
        else
        {
            WalkToThisPos(GetVectorWitchZ(Environment.Instance.Floors[floorNumber].DownPos.position), () =>
            {
                SetPos(GetVectorWitchZ(Environment.Instance.Floors[targetFloor].UpPos.position));
                floorNumber = targetFloor;

                done();
            });
        }

    }


    public void SetPos(Vector3 pos)
    {
        myPlayerSettings.MyTransform.position = pos;
    }

    /// <summary>
    /// Walking speed scaled by EnergyDrinkSpeedRatio while energic; within this class it feeds only
    /// the animator playback speed in WalkToThisPos.
    /// </summary>
    float GetWalkSpeed()
    {
        if (IsEnergic)
            return myPlayerSettings.WalkSpeed * myPlayerSettings.EnergyDrinkSpeedRatio;
        else
            return myPlayerSettings.WalkSpeed;
    }

    /// <summary>
    /// Arms the walk lerp that Update advances: records start and target, resets elapsed time,
    /// scales animator speed and flips the model toward the direction of travel. A new call
    /// replaces _walkDone, so only the latest callback fires.
    /// </summary>
    public void WalkToThisPos(Vector3 pos, System.Action done)
    {
        _walkDone = done;

        _walkStartPos = GetVectorWitchZ(myPlayerSettings.MyTransform.position);
        _walkTargetPos = pos ;
        walkLerping = true;

        _walkTime = 0;

        // Example: WalkDefualtSpeed 2 and a walk speed of 3 give an animator speed of 1.5; Update
        // restores 1 on arrival.
        myPlayerSettings.SetAnimatorSpeed(ratioOfSpeed(myPlayerSettings.WalkDefualtSpeed, GetWalkSpeed()));
        myPlayerSettings.CharcterAniamtor.SetBool("Walk", true);
        // A positive x scale faces right; a target level with the start in x counts as left.
        if (_walkTargetPos.x > _walkStartPos.x)
            myPlayerSettings.ModelTransform.localScale = new Vector3(1, 1, 1);
        else
            myPlayerSettings.ModelTransform.localScale = new Vector3(-1, 1, 1);

    }


    public override void ResetWalkValue()
    {
    }
    #endregion


    #region Run

    /// <summary>
    /// Run counterpart of EndWalking: snaps to the cell under the player, syncs the numbers, stops
    /// the run lerp and animation, fires OnEndRunning once and sets endingRun so the next _RunTo
    /// re-entry finishes on this cell.
    /// </summary>
    private void EndRunning()
    {
        int floor = 0;
        CellBase now = Environment.Instance.FindCellWithPos(MyTransform.position, (int tempFloor) => { floor = tempFloor; });

        if (now != null)
        {
            SetCorrectDirection();

            floorNumber = floor;
            cellNumber = now.Number;
            TargetCellNumber = cellNumber;

            isRunning = false;

            runLerping = false;
            _runTime = 0;

            SetPos(now.MyTransform.position);
            myPlayerSettings.CharcterAniamtor.SetBool("Run", false);


            if (OnEndRunning != null)
            {
                OnEndRunning();
                OnEndRunning = null;
            }

            endingRun = true;
        }
    }

    /// <summary>
    /// Arms the run lerp. The raw position is the start, and the animator speed is RunSpeed over
    /// RunDefualtSpeed whether or not energy is active.
    /// </summary>
    void RunToThisPos(Vector3 pos, System.Action done)
    {
        _runDone = done;

        _runStartPos = myPlayerSettings.MyTransform.position;
        _runTargetPos = pos;
        runLerping = true;


        _runTime = 0;


        myPlayerSettings.SetAnimatorSpeed(ratioOfSpeed(myPlayerSettings.RunDefualtSpeed, myPlayerSettings.RunSpeed));
        myPlayerSettings.CharcterAniamtor.SetBool("Run", true);

        if (_runTargetPos.x > _runStartPos.x)
            myPlayerSettings.ModelTransform.localScale = new Vector3(1, 1, 1);
        else
            myPlayerSettings.ModelTransform.localScale = new Vector3(-1, 1, 1);

    }
    /// <summary>
    /// Run counterpart of GoFloorNumber: one floor hop through UpPos or DownPos, then done, which
    /// must not be null.
    /// </summary>
    public void GoFloorNumberRun(int targetFloor, System.Action done = null)
    {
        if (targetFloor == floorNumber)
        {
            done();
            return;
        }

        if (targetFloor > floorNumber)
        {
            RunToThisPos(GetVectorWitchZ(Environment.Instance.Floors[floorNumber].UpPos.position), () =>
            {
                SetPos(GetVectorWitchZ(Environment.Instance.Floors[targetFloor].DownPos.position));

                floorNumber = targetFloor;

                done();
            });

        }
        else
        {
            RunToThisPos(GetVectorWitchZ(Environment.Instance.Floors[floorNumber].DownPos.position), () =>
            {
                SetPos(GetVectorWitchZ(Environment.Instance.Floors[targetFloor].UpPos.position));

                floorNumber = targetFloor;
                done();
            });
        }

    }



    /// <summary>
    /// Recursive step of a run, shaped like _walkTo. It finishes on endingRun, past the last cell,
    /// or on the target. Otherwise it hops one floor through GoFloorNumberRun and calls itself
    /// again, or, once on the target floor, runs sideways to the cell plus offset. The
    /// already-on-target case does not snap the position here.
    /// </summary>
    private void _RunTo(int cellNumberTarget, Vector3 offset, System.Action OnEnd)
    {
        if (endingRun)
        {
            floorNumber = Environment.Instance.GetFloorNumber(cellNumber);
            SetPos(Environment.Instance.GetCell(cellNumber).MyTransform.position);

            Debug.Log("Cell", Environment.Instance.GetCell(cellNumber));
            endingRun = false;


            if (OnEnd != null)
            {
                OnEnd();
                Debug.Log("action");
            }

            return;
        }

        if (cellNumberTarget > Environment.Instance.GetEndCellNumber())
        {
            if (OnEnd != null)
                OnEnd();
            return;
        }

        if (cellNumberTarget == cellNumber)
        {
            if (OnEnd != null)
                OnEnd();
            return;
        }
        // isRunning lets GetHitByBullet, GetImprisoned and GetElectricuted stop the run through
        // EndRunning.
        isRunning = true;

        TargetCellNumber = cellNumberTarget;
        _targetCellNumberCatch = cellNumberTarget;
        _activeMovingSystem = true;


        int floor = Environment.Instance.GetFloorNumber(cellNumberTarget);
        if (floor != -1)
        {

            if (floor > floorNumber)
            {

                GoFloorNumberRun(floorNumber + 1, () => { _RunTo(cellNumberTarget, offset, OnEnd); });
            }
            else if (floor < floorNumber)
            {
                GoFloorNumberRun(floorNumber - 1, () =>
                {
                    _RunTo(cellNumberTarget, offset, OnEnd);
                });
            }
            else
            {
                RunToThisPos(GetVectorWitchZ(Environment.Instance.GetCell(cellNumberTarget).MyTransform.position) + offset, () =>
                {
                    // On arrival the run flag clears, facing resets and the cell number is
                    // committed before OnEnd.
                    isRunning = false;

                    SetCorrectDirection();
                    cellNumber = cellNumberTarget;


                    if (OnEnd != null)
                        OnEnd();
                });
            }

        }



    }
    /// <summary>
    /// Clears endingRun, stores OnEnd for EndRunning, then starts the recursive _RunTo.
    /// </summary>
    public override void RunTo(int cellNumberTarget, Vector3 offset, System.Action OnEnd)
    {

        endingRun = false;
        OnEndRunning = OnEnd;
        _RunTo(cellNumberTarget, offset, OnEnd);
    }
    #endregion


    #region Trap

    /// <summary>
    /// Shows the trap on the side the model faces. The trap's local x keeps its magnitude but takes
    /// the sign of the model's x scale, so -0.4 becomes 0.4 when facing right.
    /// </summary>
    public override void Trap()
    {

        myPlayerSettings.Trap.SetActive(true);

        if (myPlayerSettings.ModelTransform.localScale.x > 0)
        {
            Vector3 local = myPlayerSettings.TrapTransform.localPosition;
            local.x = Mathf.Abs(local.x);

            myPlayerSettings.TrapTransform.localPosition = local;
        }
        else
        {
            Vector3 local = myPlayerSettings.TrapTransform.localPosition;
            local.x = -Mathf.Abs(local.x);
            myPlayerSettings.TrapTransform.localPosition = local;

        }

        myPlayerSettings.CharcterAniamtor.SetBool("Trap", true);
    }
    /// <summary>
    /// Hides the trap and resets facing to the floor's direction.
    /// </summary>
    public override void SetTrapFree()
    {

        myPlayerSettings.Trap.SetActive(false);
        myPlayerSettings.CharcterAniamtor.SetBool("Trap", false);
        SetCorrectDirection();

    }
    #endregion

    #region Tools
    /// <summary>
    /// Returns current over default speed as an animator multiplier; defaultSpeed must be nonzero,
    /// since float division by zero gives infinity or NaN.
    /// </summary>
    float ratioOfSpeed(float defaultSpeed, float currentSpeed)
    {
        return currentSpeed / defaultSpeed;
    }
    #endregion



    #region Fall To Floor

    /// <summary>
    /// Starts a fall lerp down to numberOfFloor. On floor 0 nothing happens and OnFallEnd is not
    /// called. Update ends the fall, sets floorNumber from fallFloorTarget and cellNumber from
    /// TargetCellNumber, and calls OnFalled.
    /// </summary>
    public override void FallToFloor(int numberOfFloor, Vector3 offset, System.Action OnFallEnd = null)
    {
        if (floorNumber == 0)
        {
            return;
        }

        int flo = 0;

        // Uses the cell under the current position, not the stored cellNumber, so a player
        // interrupted mid-walk falls from where it actually stands.
        CellBase _cell = Environment.Instance.FindCellWithPos(MyTransform.position, (int floor) => { flo = floor; });

        
        cellNumber = _cell.Number;

        myPlayerSettings.CharcterAniamtor.SetBool("Fall", true);
        OnFalled = OnFallEnd;

        fallFloorTarget = numberOfFloor;
        fallFloorStartPos = myPlayerSettings.MyTransform.position;

        // Counts the index within a floor of ten cells from the other end: cell 23 on floor 2 is
        // index 23 - 20 - 1 = 2, so the landing index is 9 - 2 = 7 in the target floor's Cells.
        fallCellFloorTarget = 9 - (cellNumber - (flo * 10) - 1);
        Debug.Log(name + ":" + numberOfFloor + ":" + fallCellFloorTarget);
        
        fallFloorTargetPos = GetVectorWitchZ(Environment.Instance.Floors[numberOfFloor].Cells[fallCellFloorTarget].MyTransform.position) + offset;
        fallLerping = true;
        fallTime = 0;

        // Update copies TargetCellNumber into cellNumber on landing, so it must hold the landing
        // cell's number.
        TargetCellNumber = Environment.Instance.Floors[numberOfFloor].Cells[fallCellFloorTarget].Number;


    }
    #endregion


    #region Special Animation
    public override void Celebrate()
    {
        myPlayerSettings.CharcterAniamtor.SetTrigger("Celebrate");
    }
    public override void EndCelebrate()
    {
        myPlayerSettings.CharcterAniamtor.SetTrigger("EndCelebrate");
    }

    public override void SadFace()
    {
        myPlayerSettings.CharcterAniamtor.SetTrigger("SadFace");
    }
    public override void EndSadFace()
    {
        myPlayerSettings.CharcterAniamtor.SetTrigger("EndSadFace");
    }
    #endregion


    #region Freezon & UnFreeze
    public override bool IsFrozen 
    {
        get
        {
            return isFrozen;
        }
        set
        {
            isFrozen = value;
        }
    }
    /// <summary>
    /// Ignored when already frozen; otherwise it sets the flag and the freeze animation and shows
    /// the ice object.
    /// </summary>
    public override void Freeze()
    {
        if (IsFrozen)
            return;


        IsFrozen = true;

        myPlayerSettings.CharcterAniamtor.SetBool("Freeze", true);
        myPlayerSettings.Ice.SetActive(true);
    }
    /// <summary>
    /// Ignored when not frozen; it asks the ice animator to play Hide rather than deactivating Ice
    /// directly, clears the flag, then restores facing.
    /// </summary>
    public override void UnFreeze()
    {
        if (!IsFrozen)
            return;

        myPlayerSettings.IceAnimator.SetTrigger("Hide");

        myPlayerSettings.CharcterAniamtor.SetBool("Freeze", false);

        IsFrozen = false;
        SetCorrectDirection();
    }
    #endregion



    #region Energic System
    public override bool IsEnergic 
    {
        get 
        {
            return isEnergic;
        }
        set 
        {
            isEnergic = value;
        }
    }
    /// <summary>
    /// Stores the duration, resets elapsed time and plays the drink animation. IsEnergic turns true
    /// only when MyGhoti raises OnEndAnimation, so a call made during the animation passes the
    /// guard and restarts the timer.
    /// </summary>
    public override void DrinkEnergy(float time)
    {
        if (IsEnergic)
            return;

        EnergyDrinkTime = time;
        currentEnergyTime = 0;

        PlayDrinkAnimation();
    }


    void PlayDrinkAnimation()
    {
        myPlayerSettings.CharcterAniamtor.SetTrigger("Drink");
        myPlayerSettings.Ghoti.SetActive(true);
    }

    /// <summary>
    /// Handler for the end of the drink animation; this is the only place energy is switched on.
    /// </summary>
    void MyGhoti_OnEndAnimation()
    {
        ActiveEnergySystem();
    }

    void ActiveEnergySystem()
    {
        IsEnergic = true;

    }

    /// <summary>
    /// Called from Update once currentEnergyTime reaches EnergyDrinkTime.
    /// </summary>
    void DeactiveEnergySystem()
    {
        IsEnergic = false;
    }
    #endregion


    #region Electricity
    /// <summary>
    /// Sends the electricity to other player base.
    /// </summary>
    /// <param name="player">Player.</param>
    public override void SendElectricityTo(PlayerMovementBase player, float time, System.Action done)
    {
        // Target, duration and done are kept for DetonateOtherStuff and DetonateWaitForCam, which
        // run later through Invoke.
        _sendElectricityToDone = done;
        _playerElectriced = player;
        _playerElectricedTime = time;

        Detonate();
    }


    /// <summary>
    /// Plays the plunger animation and schedules DetonateOtherStuff 0.5 s later; Invoke looks the
    /// method up by name, so renaming it breaks the chain.
    /// </summary>
    public void Detonate()
    {
        myPlayerSettings.CharcterAniamtor.SetTrigger("PutElectricPower");
        myPlayerSettings.MyPlungerDetonator.PlungerDetonatorGameObject.SetActive(true);
        myPlayerSettings.MyPlungerDetonator.PlungerDetonatorAnimator.SetTrigger("Put");

        Invoke("DetonateOtherStuff", 0.5f);
    }

    /// <summary>
    /// Raised by the plunger detonator when its animation ends; subscribed in Start.
    /// </summary>
    void MyPlungerDetonator_OnEnd()
    {
        myPlayerSettings.MyPlungerDetonator.PlungerDetonatorGameObject.SetActive(false);
    }

    /// <summary>
    /// Takes a light from the pool, points the camera at it and sends it from this player to the
    /// target. On arrival the controller receives the target and duration, and DetonateWaitForCam
    /// runs 1 s later. With no free light the chain stops here and done is not called.
    /// </summary>
    void DetonateOtherStuff()
    {

        PlayerItemLight light = CoreManager.Instance.PlayerLightItemPool.GetFreeItem();

        if (light != null)
        {
            MyController.ChangeTargetCamera(light.MyTransform, Vector3.zero);
            light.Activate(MyController, _playerElectriced.MyController, () =>
            {
                MyController.OnArrivedLightToPlayer(_playerElectriced.MyController, _playerElectricedTime);

                Invoke("DetonateWaitForCam", 1.0f);
            });
        }


    }

    /// <summary>
    /// Returns the camera to this player with offset (0, 7), then reports completion to the caller
    /// of SendElectricityTo.
    /// </summary>
    void DetonateWaitForCam()
    {
        MyController.ChangeTargetCamera(MyTransform, new Vector2(0, 7));
        _sendElectricityToDone();
    }
    #endregion


    #region Shoot
    /// <summary>
    /// Stores target and done, then starts the shooting animation; waitForShoot spawns the bullet.
    /// </summary>
    public override void ShootPlayer(PlayerMovementBase player, System.Action done)
    {
        _shootPlayerDone = done;
        _playerShooted = player;
        PlayAnimationShooting();
    }

    /// <summary>
    /// After s seconds, shows the muzzle, takes a bullet from the pool, follows it with the camera
    /// and fires it at the target's transform: 0 degrees on a right-facing floor, 180 otherwise.
    /// done runs from the bullet's hit callback. The gun is hidden 0.3 s later whether or not a
    /// bullet was available.
    /// </summary>
    IEnumerator waitForShoot(float s)
    {
        yield return new WaitForSeconds(s);
        myPlayerSettings.GunMuzzle.SetActive(true);
        Bullet b = CoreManager.Instance.BulletPool.GetFreeItem();

        if (b != null)
        {
            MyController.ChangeTargetCamera(b.myTransform, new Vector2(0, 0));
            float Angle = 0;

            if (Environment.Instance.Floors[floorNumber].GetDirection() == Environment.Direction.right)
            {
                Angle = 0;
            }
            else
            {
                Angle = 180;
            }
            b.Shoot(myPlayerSettings.ShootPointTransform.position, _playerShooted.MyController.MyPlayerSettings.MyTransform, Angle, _playerShooted, (Bullet bullt, PlayerMovementBase player) =>
                    {
                        if (_shootPlayerDone != null)
                            _shootPlayerDone();
                    });
        }

        yield return new WaitForSeconds(0.3f);
        myPlayerSettings.Tofang.SetActive(false);
    }
    IEnumerator waitForDeaciveCameraBullet(float s)
    {
        yield return new WaitForSeconds(s);
    }

    /// <summary>
    /// Shows the gun and triggers Shoot, then spawns the bullet 0.3 s later.
    /// </summary>
    void PlayAnimationShooting()
    {
        myPlayerSettings.Tofang.SetActive(true);
        myPlayerSettings.CharcterAniamtor.SetTrigger("Shoot");
        StartCoroutine(waitForShoot(0.3f));
    }
    #endregion


    #region Motor Move
    /// <summary>
    /// Sets the motor animations and starts the ride to the cell and offset cached by GoOnMotorTo,
    /// so it must be called after that method has stored them.
    /// </summary>
    public void _goOnMotor()
    {
        myPlayerSettings.ModelAnimator.SetBool("OnMotor", true);
        myPlayerSettings.CharcterAniamtor.SetBool("OnMotor", true);

        WithMotorMoveTo(_WithMotortargetCellNumberCatch, _WithMotorTargetOffsetCatch);
    }

    /// <summary>
    /// Clears the motor animation flags and sends the motor away; _myMotor keeps its reference
    /// until RefreshMotor.
    /// </summary>
    void GoDownMotor()
    {
        myPlayerSettings.ModelAnimator.SetBool("OnMotor", false);
        myPlayerSettings.CharcterAniamtor.SetBool("OnMotor", false);

        _myMotor.GoOffMotor();
    }

    /// <summary>
    /// Clearing _myMotor lets GoOnMotorTo accept a new ride.
    /// </summary>
    public void RefreshMotor()
    {
        _myMotor = null;
    }

    /// <summary>
    /// Starts a motor ride after the same range and same-cell checks as walking. While a motor is
    /// held, it returns without calling OnEnd. Otherwise it caches target and offset and activates
    /// a pooled motor for this player; movement itself begins in _goOnMotor. If the pool has no
    /// free motor, OnEnd is stored but nothing further happens here.
    /// </summary>
    public override void GoOnMotorTo(int numberTarget, Vector3 offset, System.Action OnEnd = null)
    {
        if (numberTarget > Environment.Instance.GetEndCellNumber())
        {
            if (OnEnd != null)
                OnEnd();
            return;
        }
        if (numberTarget == cellNumber)
        {
            if (OnEnd != null)
                OnEnd();
            return;
        }
        if (_myMotor != null)
        {
            return;
        }
        TargetCellNumber = numberTarget;

        _motorOnEnd = OnEnd;

        _WithMotorTargetOffsetCatch = offset;
        _WithMotortargetCellNumberCatch = numberTarget;


        _myMotor = CoreManager.Instance.MotorPool.GetFreeItem();

        if (_myMotor != null)
        {
            _myMotor.Active(this, numberTarget);

        }
        
    }


    /// <summary>
    /// Recursive motor step: it returns at once on the target cell; otherwise it hops one floor
    /// through GoOnMotorToFloor and calls itself again, or, on the target floor, rides to the cell
    /// plus offset, dismounts, commits the cell and calls _motorOnEnd.
    /// </summary>
    void WithMotorMoveTo(int WithMotortargetCellNumber, Vector3 offset)
    {
        if (WithMotortargetCellNumber == cellNumber)
        {
            return;
        }

        int floor = Environment.Instance.GetFloorNumber(WithMotortargetCellNumber);

        if (floor != -1)
        {


            if (floor > floorNumber)
            {
                GoOnMotorToFloor(floorNumber + 1, () => { WithMotorMoveTo(WithMotortargetCellNumber, offset); });
            }
            else if (floor < floorNumber)
            {
                GoOnMotorToFloor(floorNumber - 1, () => { WithMotorMoveTo(WithMotortargetCellNumber, offset); });
            }
            else
            {
                WithMotorWalkToThisPos(GetVectorWitchZ(Environment.Instance.GetCell(WithMotortargetCellNumber).MyTransform.position) + offset, () =>
                {

                    SetCorrectDirection();
                    GoDownMotor();
                    cellNumber = WithMotortargetCellNumber;


                    if (_motorOnEnd != null)
                        _motorOnEnd();
                });
            }

        }




    }




    /// <summary>
    /// Motor counterpart of GoFloorNumber, moving through UpPos or DownPos with the motor lerp;
    /// done must not be null.
    /// </summary>
    void GoOnMotorToFloor(int WithMotortargetFloor, System.Action done = null)
    {
        if (WithMotortargetFloor == floorNumber)
        {
            done();
            return;
        }

        if (WithMotortargetFloor > floorNumber)
        {
            WithMotorWalkToThisPos(GetVectorWitchZ(Environment.Instance.Floors[floorNumber].UpPos.position), () =>
            {
                WithMotorSetPos(GetVectorWitchZ(Environment.Instance.Floors[WithMotortargetFloor].DownPos.position));
                floorNumber = WithMotortargetFloor;

                done();
            });

        }
        else
        {
            WithMotorWalkToThisPos(GetVectorWitchZ(Environment.Instance.Floors[floorNumber].DownPos.position), () =>
            {
                WithMotorSetPos(GetVectorWitchZ(Environment.Instance.Floors[WithMotortargetFloor].UpPos.position));
                floorNumber = WithMotortargetFloor;

                done();
            });
        }

    }


    void WithMotorSetPos(Vector3 pos)
    {
        myPlayerSettings.MyTransform.position = pos;
    }
    /// <summary>
    /// Arms the motor lerp and flips both model and motor toward the travel direction; it reads
    /// _myMotor, so a motor must be held.
    /// </summary>
    public void WithMotorWalkToThisPos(Vector3 pos, System.Action done)
    {
        _WithMotorwalkDone = done;

        _WithMotorwalkStartPos = GetVectorWitchZ(myPlayerSettings.MyTransform.position);
        _WithMotorwalkTargetPos = pos;
        WithMotorwalkLerping = true;

        _WithMotorwalkTime = 0;


        if (_WithMotorwalkTargetPos.x > _WithMotorwalkStartPos.x)
        {
            myPlayerSettings.ModelTransform.localScale = new Vector3(1, 1, 1);
            _myMotor.MyTransform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            myPlayerSettings.ModelTransform.localScale = new Vector3(-1, 1, 1);
            _myMotor.MyTransform.localScale = new Vector3(-1, 1, 1);
        }

    }
    #endregion


    #region With Baloon Event

    /// <summary>
    /// Floats straight from the current position to the target cell plus offset, crossing floors in
    /// one lerp instead of hopping. It uses the same range and same-cell checks as walking; for a
    /// cell with floor -1 nothing happens and Done is not called. Update ends the flight, hides the
    /// balloon, commits floor and cell and calls OnBaloonDone.
    /// </summary>
    public override void FlyOnBaloonTo(int numberOfCell, Vector3 offset, System.Action Done = null)
    {
        if (numberOfCell > Environment.Instance.GetEndCellNumber())
        {
            if (Done != null)
                Done();
            return;
        }
        if (numberOfCell == cellNumber)
        {
            if (Done != null)
                Done();
            return;
        }
        int floor = Environment.Instance.GetFloorNumber(numberOfCell);

        if (floor != -1)
        {
            TargetCellNumber = numberOfCell;
            baloonCellNumber = numberOfCell;

            myPlayerSettings.CharcterAniamtor.SetBool("OnBaloon", true);
            myPlayerSettings.BadkonakObject.SetActive(true);

            OnBaloonDone = Done;

            baloonFlyFloorTarget = floor;
            baloonFloorStartPos = MyTransform.position;

            baloonCellFloorTarget = 9 - (numberOfCell - (floorNumber * 10) - 1);


            baloonFlyFloorTargetPos = GetVectorWitchZ(Environment.Instance.GetCell(numberOfCell).MyTransform.position) + offset;
            baloonLerping = true;
            baloonTime = 0;
        }
    }


    #endregion


    #region Get Hit By Bullet Event
    /// <summary>
    /// Stops any walk or run on the nearest cell, then reacts in waitForGetGround; done is kept in
    /// a field so either reaction path can call it.
    /// </summary>
    public override void GetHitByBullet(System.Action done)
    {

        if (isWalking)
            EndWalking();
        if (isRunning)
            EndRunning();

        _getHitByBulletAction = done;
        StartCoroutine(waitForGetGround(0));

    }

    /// <summary>
    /// Each path first waits zero seconds, which resumes on a later frame. On floor 0, FallEnd
    /// plays and done follows 0.2 s later; otherwise the player falls to floorNumber - 1 and done
    /// runs when the fall lands.
    /// </summary>
    IEnumerator waitForGetGround(float s)
    {
        if(floorNumber == 0)
        {
            yield return new WaitForSeconds(0);
            myPlayerSettings.CharcterAniamtor.SetTrigger("FallEnd");
            yield return new WaitForSeconds(0.2f);
            if (_getHitByBulletAction != null)
                _getHitByBulletAction();
        }
        else
        {
            yield return new WaitForSeconds(0);
            FallToFloor(floorNumber - 1, Vector3.zero, () => 
            {
            if(_getHitByBulletAction != null)
                _getHitByBulletAction();
            });
        }

    }
    #endregion


    #region Dog Event
    /// <summary>
    /// Clamps the destination to at least cell 1 (so -2 becomes 1) and activates a pooled dog for
    /// this controller. When the dog's callback runs, the player runs to that cell and then OnEnd
    /// is called.
    /// </summary>
    public override void ChaseByDog(int celln, Vector3 offset, System.Action OnEnd)
    {
        celln = Mathf.Max(celln, 1);
        Dog _dog = CoreManager.Instance.DogPool.GetFreeItem();

        _dog.Activate(MyController, celln, () =>
        {
            RunTo(celln, offset, () =>
            {
                if (OnEnd != null)
                    OnEnd();
            });
        });
    }
    #endregion


    #region Imprisioneded
    /// <summary>
    /// Stops any walk or run on the nearest cell and shows the cage; SetFreeImprisoned only
    /// triggers the cage's Hide animation.
    /// </summary>
    public override void GetImprisoned()
    {
        if (isWalking)
            EndWalking();
        if (isRunning)
            EndRunning();

        myPlayerSettings.Cage.SetActive(true);
    }
    public override void SetFreeImprisoned()
    {
        myPlayerSettings.CageAnimator.SetTrigger("Hide");
    }
    #endregion
    #region Electricity
    /// <summary>
    /// Stops movement, restarts the electricity timer with the given duration and shows the effect.
    /// Update counts electricityTimeExpireCurrent up to electricityTimeExpire, then calls end and
    /// clears the flag and effect.
    /// </summary>
    public override void GetElectricuted(float time, System.Action end)
    {

        if (isWalking)
            EndWalking();
        if (isRunning)
            EndRunning();

        electricityTimeExpire = 0;
        electricityTimeExpireCurrent = 0;

        isElectriceitedEndEvent = end;
        IsElectriceited = true;
        electricityTimeExpire = time;

        myPlayerSettings.ElecticityParticle.SetActive(true);
        myPlayerSettings.CharcterAniamtor.SetBool("GetElectric", true);
    }

    System.Action isElectriceitedEndEvent;
    #endregion

    public override void OpenChest()
    {

    }


    #region Teleport

    PlayerITemTeleport _teleportStartObj, _teleportEndObj;
    /// <summary>
    /// A same-cell request finishes at once. Otherwise two effects come from the pool and the start
    /// effect appears at the current cell. cellNumber and floorNumber switch to the destination
    /// immediately, before the player moves, so other code already sees the new cell during the
    /// animation; WaitForTeleporting performs the visible steps.
    /// </summary>
    public override void GoWithTeleport(Cell cell, Vector3 offset, float waitTime, System.Action OnEnd, System.Action<Transform> playerHide, Sprite sprite)
    {

        if (cell.Number == cellNumber)
        {

            if (OnEnd != null)
                OnEnd();

            return;
        }

        TargetCellNumber = cell.Number;

        _teleportStartObj = CoreManager.Instance.MyTeleportPool.GetFreeItem();
        _teleportEndObj = CoreManager.Instance.MyTeleportPool.GetFreeItem();

        _teleportStartObj.Activate(Environment.Instance.GetCell(cellNumber).MyTransform.position, sprite, true);

        cellNumber = cell.Number;
        floorNumber = Environment.Instance.GetFloorNumber(cellNumber);

        StartCoroutine(WaitForTeleporting(0.5f, cell, offset, waitTime, OnEnd, playerHide, sprite));
    }

    /// <summary>
    /// Timeline: after 0.5 s the player moves to z -100 keeping x and y, and the start effect ends;
    /// after 0.1 s more, playerHide gets the destination transform; after 0.4 s, the end effect
    /// appears; after waitTime, the player is placed at the cell plus offset and OnEnd runs. With
    /// waitTime 0.5, OnEnd runs about 1.5 s after GoWithTeleport.
    /// </summary>
    IEnumerator WaitForTeleporting(float s, Cell cell, Vector3 offset, float waitTime, System.Action OnEnd, System.Action<Transform> playerHide, Sprite sprite)
    {
        yield return new WaitForSeconds(s);

        MyTransform.position = new Vector3(MyTransform.position.x, MyTransform.position.y, -100);

        _teleportStartObj.Deactivate();

        yield return new WaitForSeconds(0.1f);

        if (playerHide != null)
            playerHide(cell.MyTransform);

        yield return new WaitForSeconds(0.4f);

        _teleportEndObj.Activate(cell.MyTransform.position, sprite, false);

        yield return new WaitForSeconds(waitTime);

        MyTransform.position = GetVectorWitchZ(cell.MyTransform.position) + offset;
        SetCorrectDirection();

        _teleportEndObj.Deactivate();
        if(OnEnd != null)
            OnEnd();
    }
    #endregion


    /// <summary>
    /// Faces the model along the current floor's direction: right gives x scale 1, left gives -1,
    /// and any other value leaves the scale as it is. floorNumber must index
    /// Environment.Instance.Floors.
    /// </summary>
    public void SetCorrectDirection()
    {

        switch (Environment.Instance.Floors[floorNumber].GetDirection())
        {
            case Environment.Direction.right:
                myPlayerSettings.ModelTransform.localScale = new Vector3(1, 1, 1);
                break;
            case Environment.Direction.left:
                myPlayerSettings.ModelTransform.localScale = new Vector3(-1, 1, 1);
                break;
        }
    }



    #region MonoBehaviour
    /// <summary>
    /// Advances each armed lerp, then the energy and electricity timers, then reads test keys in
    /// debug builds. Because of the early return before the key handling, anything placed after it
    /// runs only in debug builds.
    /// </summary>
    void Update()
    {
        #region Walk

        if (walkLerping)
        {
            _walkTime += Time.deltaTime;

            // The lerp factor is elapsed time over distance, times speed, which gives constant
            // speed: a 4-unit walk at WalkSpeed 2 reaches t = 1 after 2 s. Vector3.Lerp clamps t,
            // so extra time just holds the target.
            myPlayerSettings.MyTransform.position = Vector3.Lerp(_walkStartPos, _walkTargetPos, (_walkTime / Vector3.Distance(_walkStartPos, _walkTargetPos)) * myPlayerSettings.WalkSpeed);

            // Arrival within 0.1 units resets the animator speed and runs the stored callback,
            // which may arm the next lerp, as after a floor hop.
            if (Vector3.Distance(myPlayerSettings.MyTransform.position, _walkTargetPos) < 0.1f)
            {
                walkLerping = false;
                myPlayerSettings.CharcterAniamtor.SetBool("Walk", false);
                myPlayerSettings.SetAnimatorSpeed(1);

                if (_walkDone != null)
                    _walkDone();
            }
        }
        #endregion

        #region Run
        if (runLerping)
        {
            _runTime += Time.deltaTime;

            myPlayerSettings.MyTransform.position = Vector3.Lerp(_runStartPos,
                                                                 _runTargetPos,
                                                                 (_runTime / Vector3.Distance(_runStartPos,
                                                                                              _runTargetPos)) * myPlayerSettings.RunSpeed);

            // Run and motor arrival compare only x: run within 0.1 units, motor within 0.5.
            if (Mathf.Abs(myPlayerSettings.MyTransform.position.x - _runTargetPos.x) < 0.1f)
            {
                runLerping = false;
                myPlayerSettings.CharcterAniamtor.SetBool("Run", false);
                myPlayerSettings.SetAnimatorSpeed(1);
                if (_runDone != null)
                    _runDone();
            }
        }
        #endregion

        #region With Motor Walk

        if (WithMotorwalkLerping)
        {
            _WithMotorwalkTime += Time.deltaTime;

            myPlayerSettings.MyTransform.position = Vector3.Lerp(_WithMotorwalkStartPos, _WithMotorwalkTargetPos, (_WithMotorwalkTime / Vector3.Distance(_WithMotorwalkStartPos, _WithMotorwalkTargetPos)) * myPlayerSettings.MotorSpeed);

            if (Mathf.Abs(myPlayerSettings.MyTransform.position.x - _WithMotorwalkTargetPos.x) < 0.5f)
            {
                WithMotorwalkLerping = false;
                if (_WithMotorwalkDone != null)
                    _WithMotorwalkDone();
            }
        }
        #endregion


        #region Fall if is Needed
        if (fallLerping)
        {

            fallTime += Time.deltaTime;
            // Here FallSpeed acts as a duration: t reaches 1 after FallSpeed seconds, so a value
            // of 0.5 takes half a second.
            myPlayerSettings.MyTransform.position = Vector3.Lerp(fallFloorStartPos, fallFloorTargetPos, fallTime / myPlayerSettings.FallSpeed);

            if (Mathf.Abs(myPlayerSettings.MyTransform.position.y - fallFloorTargetPos.y) < 0.1f)
            {
                myPlayerSettings.CharcterAniamtor.SetBool("Fall", false);

                // Landing commits the floor and the cell chosen in FallToFloor before facing is
                // reset and the callback runs.
                floorNumber = fallFloorTarget;
                cellNumber = TargetCellNumber;
                fallLerping = false;

                SetCorrectDirection();

                if (OnFalled != null)
                    OnFalled();
            }
        }
        #endregion

        #region FLy with Baloon

        if (baloonLerping)
        {
            baloonTime += Time.deltaTime;

            myPlayerSettings.MyTransform.position = Vector3.Lerp(baloonFloorStartPos, baloonFlyFloorTargetPos, (baloonTime / Vector3.Distance(baloonFloorStartPos, baloonFlyFloorTargetPos)) * myPlayerSettings.BaloonSpeed);

            // Balloon arrival compares the two points after GetVectorWitchZ, within 0.5 units.
            if (Vector3.Distance(GetVectorWitchZ(MyTransform.position), GetVectorWitchZ(baloonFlyFloorTargetPos)) < 0.5f)
            {
                myPlayerSettings.CharcterAniamtor.SetBool("OnBaloon", false);
                myPlayerSettings.BadkonakObject.SetActive(false);
                
                floorNumber = baloonFlyFloorTarget;
                cellNumber = baloonCellNumber;
                baloonLerping = false;

                SetCorrectDirection();

                if (OnBaloonDone != null)
                    OnBaloonDone();
            }
        }
        #endregion

        #region Energic System
        if (IsEnergic)
        {

            // Energy lasts EnergyDrinkTime seconds counted only in energic frames; the first frame
            // past that switches it off.
            if (currentEnergyTime < EnergyDrinkTime)
            {

                currentEnergyTime += Time.deltaTime;
            }
            else
            {
                DeactiveEnergySystem();
            }
        }
        #endregion

        #region Election Check Time
        if (IsElectriceited)
        {

            if (electricityTimeExpireCurrent < electricityTimeExpire)
            {
                electricityTimeExpireCurrent += Time.deltaTime;
            }
            else
            {

                // end is invoked while IsElectriceited is still true; the flag, particle and
                // animation are cleared afterwards.
                if (isElectriceitedEndEvent != null)
                {
                    isElectriceitedEndEvent();
                }
                IsElectriceited = false;
                myPlayerSettings.ElecticityParticle.SetActive(false);
                myPlayerSettings.CharcterAniamtor.SetBool("GetElectric", false);
            }

        }
        #endregion



        #region Local Function
        // Test keys, for development builds only.
        if (!Debug.isDebugBuild)
            return;

        if (Input.GetKeyDown(KeyCode.Space))
        {
            RunTo(cellNumber + 5, Vector3.zero, () => { });
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            FallToFloor(0, Vector3.zero);
        }


        if (Input.GetKeyDown(KeyCode.F))
        {
            if (IsFrozen)
                UnFreeze();
            else
                Freeze();
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            GoOnMotorTo(15, Vector3.zero);
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
                GoOnMotorTo(3, Vector3.zero);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            FallToFloor(0, Vector3.zero);
        }
        if (Input.GetKeyDown(KeyCode.X))
            WalkTo(cellNumber + 1, Vector3.zero);
        if (Input.GetKeyDown(KeyCode.C))
            WalkTo(cellNumber - 1, Vector3.zero);


        if (Input.GetKeyDown(KeyCode.Q))
        {
            SetCorrectDirection();
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            FlyOnBaloonTo(12, Vector3.zero);
        }
        if (Input.GetKeyDown(KeyCode.E))
            DrinkEnergy(10);


        if (Input.GetKeyDown(KeyCode.P))
        {
            EndRunning();
        }

        // Restricted to the object named Player 1: logs the floor and the cell under the player.
        if (Input.GetKeyDown(KeyCode.O) && (name == "Player 1"))
        {
            CellBase c = Environment.Instance.FindCellWithPos(MyTransform.position, (int t) =>
            {
                Debug.Log("floor :" + t);
            });

            Debug.Log("CellName : " + c.name + "- number : " + c.Number);
        }
        #endregion
    }
    #endregion
}
