/*
 * Carries a player between floors. Active places the motor at the current floor's up or down
 * point, moves it to the player and parents it there. GoOffMotor detaches it and drives it to the
 * opposite point before handing control back. Movement is frame-driven: MoveTo only records the
 * start, end, speed and callback, and Update interpolates until within 0.1 units, then runs the
 * callback.
 */
using UnityEngine;
using System;

/// <summary>
/// Motor class for move player beetween floors.
/// </summary>
public class Motor : Fish
{
    private MeshRenderer[] myMeshRenderer;
    private PlayerMovement _currentPlayer;
    public Transform MyTransform;
    private Cell _targetCell;
    /// <summary>
    /// Set by Active to true when the target cell number is above the player's; GoOffMotor then
    /// exits at UpPos.
    /// </summary>
    private bool up;

    private Action _done;
    private bool moveLerping;
    private float _time = 0;
    private Vector3 startPos, EndPos;
    private float _diuration = 1f;

    void Start()
    {
        // Every child mesh is put on the Player sorting layer at order 0.
        myMeshRenderer = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < myMeshRenderer.Length; i++)
        {
            myMeshRenderer[i].sortingLayerName = "Player";
            myMeshRenderer[i].sortingOrder = 0;
        }
    }

    public void Active(PlayerMovement player, int targetCellNumber)
    {
        _currentPlayer = player;
        _targetCell = Environment.Instance.GetCell(targetCellNumber);

        // Nothing happens if the cell is missing or the player's floor index has no entry in
        // Floors.
        if (_targetCell != null && player.floorNumber < Environment.Instance.Floors.Length)
        {
            Activate();
            // Going up starts from the floor's DownPos; going down starts from its UpPos.
            if (targetCellNumber > player.cellNumber)
            {
                MyTransform.position = Environment.Instance.Floors[player.floorNumber].DownPos.position;
                up = true;
            }
            else
            {
                MyTransform.position = Environment.Instance.Floors[player.floorNumber].UpPos.position;
                up = false;
            }
            // A negative x scale mirrors the motor so it faces the player it approaches.
            if (MyTransform.position.x > player.MyTransform.position.x)
            {
                MyTransform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                MyTransform.localScale = new Vector3(1, 1, 1);
            }
            MoveTo(player.MyTransform.position, 0.01f, () =>
            {
                MyTransform.parent = player.MyTransform;
                player._goOnMotor();
            });
        }
    }

    public void GoOffMotor()
    {
        MyTransform.parent = null;
        // Uses the player's floorNumber at this moment, so the exit point belongs to the floor the
        // player reports now.
        if (_targetCell != null && _currentPlayer.floorNumber < Environment.Instance.Floors.Length)
        {
            Vector3 targetPos;
            if (up) targetPos = Environment.Instance.Floors[_currentPlayer.floorNumber].UpPos.position;
            else targetPos = Environment.Instance.Floors[_currentPlayer.floorNumber].DownPos.position;
            if (targetPos.x > MyTransform.position.x)
            {
                MyTransform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                MyTransform.localScale = new Vector3(-1, 1, 1);
            }

            MoveTo(targetPos, 0.01f, () =>
            {
                _currentPlayer.RefreshMotor();
                _currentPlayer = null;
                Deactivate();
            });
        }
    }

    public void MoveTo(Vector3 pos, float diuration, Action Done)
    {
        // A call made while a move is running is dropped, including its callback.
        if (moveLerping) return;
        moveLerping = true;
        _time = 0;
        startPos = MyTransform.position;
        EndPos = pos;
        _diuration = diuration;
        _done = Done;
    }

    void Update()
    {
        if (moveLerping)
        {
            _time += Time.deltaTime;
            // The lerp factor is elapsed time over distance times _diuration, so _diuration acts
            // as seconds per unit: at 0.01, a 5-unit trip takes 0.05 seconds.
            MyTransform.position = Vector3.Lerp(startPos, EndPos, (_time / (Vector3.Distance(startPos, EndPos) * _diuration)));

            // Lerp clamps the factor at 1, so the position reaches EndPos and this check ends the
            // move.
            if (Vector3.Distance(MyTransform.position, EndPos) < 0.1f)
            {
                moveLerping = false;
                _time = 0;
                if (_done != null) _done();
            }
        }
    }
}
