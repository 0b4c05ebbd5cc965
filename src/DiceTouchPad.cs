/*
 * Turns a swipe on the attached UiObject into a dice throw through DiceController. A press records
 * the start position and finger index only while the game state allows throwing. Hold events move
 * the dice with that finger, and release or cancel measures the swipe and either shoots or
 * cancels. After a shot the UiObject stays disabled until Init turns it back on.
 */
using UnityEngine;

public class DiceTouchPad : MonoBehaviour
{
    UiObject ui;
    Vector3 _startPos;
    Vector3 _endPos;
    /// <summary>
    /// -1 means no swipe is being tracked, so events from any other finger index are ignored.
    /// </summary>
    int _index = -1;
    public int minDistance;

    void Start()
    {
        ui = GetComponent<UiObject>();

        ui.OnTouchOrMouseDownEvent += ui_OnTouchOrMouseDownEvent;
        ui.OnTouchingOrHoldEvent += ui_OnTouchingOrHoldEvent;
        ui.OnDetouchOrMouseUpEvent += ui_OnDetouchOrMouseUpEvent;
        ui.OnCancelEvent += ui_OnCancelEvent;
    }

    /// <summary>
    /// Re-enables the UiObject after a shot; if ui is still null it only fetches the component,
    /// since the event subscriptions are made in Start.
    /// </summary>
    public void Init()
    {
        if(ui != null)
            ui.enabled = true;
        else
            ui = GetComponent<UiObject>();
    }

    void ui_OnTouchOrMouseDownEvent(Vector3 pos, int index)
    {
        if (CoreManager.Instance.OptionMenuIsActive || CoreManager.Instance.GameOver)
        {
            _index = -1;
            return;
        }


        if (!DiceController.Instance.CanDicing)
        {
            _index = -1;
            return;
        }


        if (DiceController.Instance.CurrentState == DiceController.DicingState.WatchAround)
        {
            _index = -1;
            return;
        }

        _index = index;
        _startPos = pos;
    }

    void ui_OnTouchingOrHoldEvent(Vector3 pos, int index)
    {

        if (_index != index)
            return;

        if (!DiceController.Instance.CanDicing)
            return;

        if (DiceController.Instance.CurrentState == DiceController.DicingState.WatchAround)
        {
            _index = -1;
            return;
        }

        DiceController.Instance.DiceOnFinger(pos);
    }

    void ui_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {

        CancelTouch(pos, index);
    }
    void ui_OnCancelEvent(Vector3 pos, int index)
    {
        CancelTouch(pos, index);
    }

    void CancelTouch(Vector3 pos, int index)
    {

        if (DiceController.Instance.CurrentState == DiceController.DicingState.WatchAround)
        {
            _index = -1;
            return;
        }

        if (!DiceController.Instance.CanDicing)
            return;


        if (_index != index)
            return;
        _endPos = pos;

        // The vector runs from end to start, so -distance2D points along the swipe on the x/z
        // plane. A length of 45 clamps to 30, giving force 1; a length of 15 gives 0.5.
        var distanceVec = _startPos - _endPos;
        var distance2D = new Vector2(distanceVec.x, distanceVec.z);
        var force = distanceVec.magnitude;
        force = Mathf.Clamp(force, 1, 30);
        // Uses the unclamped length, so a swipe of minDistance or less cancels.
        if (distanceVec.magnitude > minDistance)
        {
            DiceController.Instance.Shoot(-distance2D, force / 30);
            ui.enabled = false;
        }
        else
        {
            DiceController.Instance.DiceOnHandCancel();
        }
    }
}
