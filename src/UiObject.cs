/*
 * Makes one collider respond to InputManager's hits only while its MyUI_Group is among the active
 * groups: when the group becomes active the collider is switched on and the handler subscribed,
 * and both are undone otherwise. Hits on this collider become separate press, release and hold
 * events, plus a general event that carries the whole MouseOrTouchEvent. A Cancel is produced one
 * frame after a press or hold when no further hit on this collider arrives, as when the finger
 * slides off it.
 */
using System;
using System.Collections;
using UnityEngine;

//它主要用來偵測UI物件，並只有指定的UI群組才會觸發觸碰事件。
public class UiObject : MonoBehaviour
{
    #region Public Vars
    public UiGroups MyUI_Group;
    #endregion

    #region Private Vars
    private Collider _collider;
    /// <summary>
    /// Flips once per hit and once again when that hit's delayed check runs, so the check finds it
    /// true only if no newer hit arrived in between.
    /// </summary>
    private bool _cancel = false;
    private GameObject _gameObject;
    private MouseOrTouchEvent _cancelEvent = new MouseOrTouchEvent();
    #endregion

    #region Events
    //當有任何滑鼠或手指偵測到觸碰
    public event onTouchOrMouse OnTouchOrMouseEvent;

    //當有滑鼠或觸碰事件按下
    public event onTouchOrMouseDown OnTouchOrMouseDownEvent;

    //當有滑鼠或觸碰事件離開
    public event onDetouchOrMouseUp OnDetouchOrMouseUpEvent;

    //當有滑鼠或觸碰事件長時間按住
    public event onTouchingOrHold OnTouchingOrHoldEvent;

    //當有滑鼠或觸碰事件取消 
    public event onCancel OnCancelEvent;
    #endregion

    #region Delegate
    public delegate void onTouchOrMouse(MouseOrTouchEvent mouseOrTouchEvent);
    public delegate void onTouchOrMouseDown(Vector3 pos, int index);
    public delegate void onDetouchOrMouseUp(Vector3 pos, int index);
    public delegate void onTouchingOrHold(Vector3 pos, int index);
    public delegate void onCancel(Vector3 pos, int index);
    #endregion

    #region Unity Full Methods
    void Awake()
    {
        _gameObject = this.gameObject;

        // A Collider on the same object is required; it starts disabled so nothing hits it before
        // the group check in OnEnable.
        _collider = GetComponent<Collider>();
        _collider.enabled = false;
    }

    void OnEnable()
    {
        InputManager.OnUIGroupChangeEvent += onUIGroupChangeEvent;

        // Applies the current groups at once, because a group change made while this object was
        // disabled was never received.
        onUIGroupChangeEvent(InputManager.ActiveUI_Groups);
    }
    void OnDisable()
    {
        InputManager.OnUIGroupChangeEvent -= onUIGroupChangeEvent;

        InputManager.OnMouseOrTouchEvent -= onMouseOrTouchEvent;

        _collider.enabled = false;
    }
    #endregion

    #region On Touch Event Handle
    private void onUIGroupChangeEvent(UiGroups[] grpArr)
    {
        _collider.enabled = false;
        // Unsubscribing first keeps a single subscription across repeated group changes, and
        // removing an absent handler does nothing. A group listed twice in the array subscribes
        // the handler twice, so each hit would be handled twice.
        InputManager.OnMouseOrTouchEvent -= onMouseOrTouchEvent;

        foreach (UiGroups grp in grpArr)
        {
            if (grp == MyUI_Group)
            {
                _collider.enabled = true;
                InputManager.OnMouseOrTouchEvent += onMouseOrTouchEvent;
            }
        }
    }

    private void onMouseOrTouchEvent(Collider collider, MouseOrTouchEvent mouseOrTouchEvent)
    {
        // InputManager sends every hit to every listener, so only hits on this collider are
        // handled.
        if (collider == _collider)
        {
            switch (mouseOrTouchEvent.type)
            {
                case MouseOrTouchType.TouchOrMouseDown:
                    if (OnTouchOrMouseDownEvent != null)
                        OnTouchOrMouseDownEvent(mouseOrTouchEvent.pos, mouseOrTouchEvent.mouseOrTouchIndex);
                    break;
                case MouseOrTouchType.DetouchOrMouseUp:
                    if (OnDetouchOrMouseUpEvent != null)
                        OnDetouchOrMouseUpEvent(mouseOrTouchEvent.pos, mouseOrTouchEvent.mouseOrTouchIndex);
                    break;
                case MouseOrTouchType.TouchingOrHold:
                    if (OnTouchingOrHoldEvent != null)
                        OnTouchingOrHoldEvent(mouseOrTouchEvent.pos, mouseOrTouchEvent.mouseOrTouchIndex);
                    break;
            }

            if (OnTouchOrMouseEvent != null)
                OnTouchOrMouseEvent(mouseOrTouchEvent);


            // Example: a press in frame 1 sets _cancel to true and starts a check. A hold in frame
            // 2 sets it to false, so the frame-1 check finds false and flips it back to true. If
            // frame 3 has no hit, the frame-2 check finds true, raises Cancel and resets the flag
            // to false.
            _cancel = !_cancel;

            // Copied into a separate object because InputManager reuses the incoming one for later
            // hits.
            _cancelEvent.type = mouseOrTouchEvent.type;
            _cancelEvent.pos = mouseOrTouchEvent.pos;
            _cancelEvent.mouseOrTouchIndex = mouseOrTouchEvent.mouseOrTouchIndex;

            // A coroutine can't be started on an inactive object, so the check is skipped then.
            if (_gameObject.activeInHierarchy)
                StartCoroutine(checkCancel());
        }
    }

    private IEnumerator checkCancel()
    {
        yield return null;

        if (_cancel)
        {
            // A release already ends the touch normally, so only an unfinished press or hold is
            // cancelled.
            if (_cancelEvent.type == MouseOrTouchType.TouchOrMouseDown || _cancelEvent.type == MouseOrTouchType.TouchingOrHold)
            {
                _cancelEvent.type = MouseOrTouchType.Cancel;

                if (OnCancelEvent != null)
                    OnCancelEvent(_cancelEvent.pos, _cancelEvent.mouseOrTouchIndex);

                if (OnTouchOrMouseEvent != null)
                    OnTouchOrMouseEvent(_cancelEvent);
            }
        }

        _cancel = !_cancel;
    }
    #endregion
}
