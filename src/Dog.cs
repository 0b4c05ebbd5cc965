/*
 * Moves a Dog sprite from the UpPos of the floor holding the player's cell toward a target cell,
 * as Activate starts it. Update checks three lerps in order, so only one advances per frame. The
 * run lerp hops one floor at a time through GoFloorNumberRun and a recursive RunTo. The approach
 * lerp chases the player on the same floor, and the return lerp walks back and calls Deactivate.
 * LateUpdate fires the nearPlayer callback once when the dog comes within DogDistance of the
 * player on x.
 */
using UnityEngine;
using System;

public class Dog : Fish {

	public Transform MyTransform;
	Vector3 startpos;
	Vector3 EndPos;
	bool lerping = false;
	float t;
	Vector3 startpos2;
	Vector3 EndPos2;
	bool lerping2 = false;
	float t2;
    
	public Animator MyAnimator;
    public float RatioSpeed = 1;
    public float DogDistance = 5;

	public int cellInFloor;
	public int floorNumber;
	public int cellNumber;
	Action _nearPlayer;
	PlayerControllerBase _player;
	bool inOneFloor;
	float lastX;

	public void Activate(PlayerControllerBase player, int cellValue, Action nearPlayer){
		_player = player;
		_nearPlayer = nearPlayer;
		cellNumber = player.CellNumber;
		// Plain arithmetic on the player's numbers: CellNumber 37 with FloorNumber 3 gives
		// cellInFloor 7.
		cellInFloor = player.CellNumber - player.FloorNumber * 10;
		floorNumber = Environment.Instance.GetFloorNumber (player.CellNumber);
        Transform startPosition = Environment.Instance.Floors[floorNumber].UpPos;
        MyTransform.position = startPosition.position;
        // Faces the sprite by floor direction: it is mirrored on x when UpPos lies right of
        // DownPos, the same test Floor.GetDirection uses.
        if (Environment.Instance.Floors[floorNumber].UpPos.position.x > Environment.Instance.Floors[floorNumber].DownPos.position.x)
        {
            MyTransform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            MyTransform.localScale = new Vector3(1, 1, 1);
        }
		// inOneFloor is fixed here. RunTo reads it after the last floor hop to choose between
		// chasing the player and deactivating.
		if (Environment.Instance.GetFloorNumber (cellValue) == floorNumber) {
			inOneFloor = true;
		}
		else
		{
			inOneFloor = false;
		}
		RunTo (cellValue, Vector3.zero);
		base.Activate ();
	}

	private void LateUpdate(){
		// Only the horizontal gap counts. Clearing _nearPlayer after the call makes the callback
		// fire at most once per activation.
		if (Mathf.Abs (_player.MyPlayerSettings.MyTransform.position.x - MyTransform.position.x) < DogDistance && _nearPlayer != null) {
			_nearPlayer.Invoke ();
			_nearPlayer = null;
		}
	}

	private void Update()
    {
        if (lerping)
        {
            t += Time.deltaTime;
            // Dividing elapsed time by the horizontal gap keeps the pace constant: with RatioSpeed
            // 1 a 10-unit gap takes 10 seconds and a 5-unit gap takes 5.
            MyTransform.position = Vector3.Lerp(startpos, EndPos, t / Mathf.Abs(startpos.x - EndPos.x) * RatioSpeed);
            if (Vector3.Distance(MyTransform.position, EndPos) < 0.1f)
            {
                lerping = false;
                // Invoke looks the method up by its name string, so renaming WaitFor2ndLerp
                // silently stops the return trip; it starts after a one-second pause.
                Invoke("WaitFor2ndLerp", 1);
            }
        }
        else if (lerping2)
        {
            t2 += Time.deltaTime;
            MyTransform.position = Vector3.Lerp(startpos2, EndPos2, t2 / Mathf.Abs(EndPos2.x - startpos2.x) * RatioSpeed);
            // The return leg finishes within 1 unit of its end, looser than the 0.1 of the first
            // leg, and then deactivates the dog.
            if (Vector3.Distance(MyTransform.position, EndPos2) < 1f)
            {
                lerping2 = false;
                Deactivate();
            }
        }
        else if (runLerping)
        {
            _runTime += Time.deltaTime;
            // Here time is scaled by the full 3D distance and RunSpeed instead of the x gap and
            // RatioSpeed.
            MyTransform.position = Vector3.Lerp(_runStartPos, _runTargetPos, _runTime / Vector3.Distance(_runStartPos, _runTargetPos) * RunSpeed);
            if (Mathf.Abs(MyTransform.position.x - _runTargetPos.x) < 0.1f)
            {
				runLerping = false;
                // The animator speed goes back to 1 before the callback runs, so a chained
                // RunToThisPos can set its own ratio again.
                SetAnimatorSpeed();
                if (_runDone != null)
                {
                    _runDone();
                }
            }
        }

    }

    private void WaitFor2ndLerp()
    {
        lerping2 = true;
        t2 = 0;
        // The return leg swaps the first leg's endpoints, so the dog walks back to where the
        // approach began.
        startpos2 = EndPos;
        EndPos2 = startpos;
        MyTransform.localScale = new Vector3(-MyTransform.localScale.x, 1, 1);
    }

    #region Speed

    public float RunDefualtSpeed;
	public float RunSpeed;
	private float ratioOfSpeed(float defaultSpeed,float currentSpeed){
		// Run animation playback follows the ratio of current to default speed: RunSpeed 6 with
		// RunDefualtSpeed 3 plays it at double speed.
		return currentSpeed / defaultSpeed;
	}

	public void SetAnimatorSpeed(float value = 1){
		MyAnimator.speed = value;
	}

	#endregion

	#region Run

	bool runLerping = false;
	Vector3 _runStartPos;
	Vector3 _runTargetPos;
	float _runTime;
	System.Action _runDone;
	private void RunToThisPos(Vector3 pos, System.Action done){
		_runDone = done;
		_runStartPos = MyTransform.position;
		_runTargetPos = pos;
		runLerping = true;
		_runTime = 0;
		SetAnimatorSpeed (ratioOfSpeed (RunDefualtSpeed, RunSpeed));
		if (_runTargetPos.x > _runStartPos.x) {
            MyTransform.localScale = new Vector3(1,1,1);
		}
        else
        {
            MyTransform.localScale = new Vector3(-1, 1, 1);
        }
	}
	/// <summary>
	/// Covers one floor change. The dog runs to its current floor's UpPos when going up or DownPos
	/// when going down, teleports to the opposite point on the target floor, then updates
	/// floorNumber before calling done. Equal floors call done at once.
	/// </summary>
	public void GoFloorNumberRun(int targetFloor, System.Action done = null){
		
		if (targetFloor == floorNumber) {
			if (done != null)
				done();
			return;
		}
		else if(targetFloor > floorNumber)
		{
			RunToThisPos (Environment.Instance.Floors [floorNumber].UpPos.position, () => {
				SetPos( Environment.Instance.Floors [targetFloor].DownPos.position );
				floorNumber = targetFloor;
				if (done != null)
					done();
			});
		}
		else
		{
			RunToThisPos (Environment.Instance.Floors [floorNumber].DownPos.position, () => {
				SetPos( Environment.Instance.Floors [targetFloor].UpPos.position );
				floorNumber = targetFloor;
				if (done != null)
					done();
			});
		}
	}

    public void SetPos(Vector3 pos)
    {
        MyTransform.position = pos;
    }

	#endregion


	int _targetCellNumberCatchRun;
	bool _activeMovingSystemRun;

	int _targetCellNumberCatch;
	bool _activeMovingSystem;

	public void RunTo(int cellNumberTarget, Vector3 offset){
		// A target equal to the dog's starting cellNumber returns at once, with nothing moved.
		if (cellNumberTarget == cellNumber) {
			return;
		}
        _targetCellNumberCatch = cellNumberTarget;
        _activeMovingSystem = true;
        int floor = Environment.Instance.GetFloorNumber(cellNumberTarget);
        if (floor != -1)
        {

            // Each hop moves one floor and its completion calls RunTo again: a target two floors
            // up takes two hops before the same-floor branch is reached.
            if (floor > floorNumber)
            {
                GoFloorNumberRun(floorNumber + 1, () => {

                    RunTo(cellNumberTarget, offset);

                });
            }
            else if (floor < floorNumber)
            {
                GoFloorNumberRun(floorNumber - 1, () => {

                    RunTo(cellNumberTarget, offset);

                });
            }
            else if (inOneFloor)
            {
                Debug.Log("InOneFloor, Lerping:" + lerping);
                startpos = MyTransform.position;
                EndPos = _player.MyPlayerSettings.MyTransform.position;
                lerping = true;
                t = 0f;

            }
            else
            {
                cellNumber = cellNumberTarget;
                Deactivate();
            }

        }
        else
        {
            // GetFloorNumber returns -1 when no floor holds the target cell number.
            Debug.LogError("Not Find Target Floor",this);
        }
	}
}
