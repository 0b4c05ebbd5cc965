/*
 * Turns touches, or the left mouse button, into hit events. Each frame every touch (on Android,
 * iPhone and WP8) or the mouse is raycast from each camera in InputCamerasArr against UI_Layers.
 * Every collider hit is then broadcast through OnMouseOrTouchEvent as a press, hold or release.
 * SetActiveUIGroups replaces the static group list and announces it through OnUIGroupChangeEvent,
 * which UiObject uses to decide whether its collider listens. Nothing is sent until
 * InputCamerasArr is assigned and at least one handler is subscribed.
 */
using UnityEngine;

/// <summary>
/// Carries one hit: its type, the world-space point where the ray struck the collider, and the
/// touch index, which is always 0 for the mouse.
/// </summary>
public class MouseOrTouchEvent
{
    public MouseOrTouchType type;
    public Vector3 pos;
    public int mouseOrTouchIndex;
}

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Groups whose UiObjects currently accept input; it starts with General only and is replaced
    /// as a whole by SetActiveUIGroups.
    /// </summary>
    public static UiGroups[] ActiveUI_Groups = new UiGroups[] { UiGroups.General };

    public LayerMask UI_Layers;
    #region Delegates
    public delegate void UIGroupChangeDelegate(UiGroups[] grpsArr);
    public delegate void MouseOrTouchEventDelegate(Collider collider, MouseOrTouchEvent mouseOrTouchEvent);
    #endregion
    #region Events
    public static event UIGroupChangeDelegate OnUIGroupChangeEvent;
    public static event MouseOrTouchEventDelegate OnMouseOrTouchEvent;
    #endregion

    #region Static Vars
    /// <summary>
    /// Set to the last InputManager to run Awake; null before that.
    /// </summary>
    private static InputManager _reference = null;

    public static InputManager Instance
    {
        get { return _reference; }
    }

    public static Camera[] InputCamerasArr;

    public static void SetActiveUIGroups(params UiGroups[] grpsArr)
    {
        // Stores the caller's array itself, not a copy, so later edits to that array change the
        // active groups without raising the event.
        ActiveUI_Groups = grpsArr;

        if (OnUIGroupChangeEvent != null)
            OnUIGroupChangeEvent(grpsArr);
    }

    #endregion

    #region Private Inst
    private bool _isPhoneDevice;

    /// <summary>
    /// One event object is reused for every hit in every frame, so handlers must read its fields
    /// during the call and must not keep the reference.
    /// </summary>
    private MouseOrTouchEvent _mouseOrTouchEvent = new MouseOrTouchEvent();
    private Touch[] _touchesArr;
    private Ray _ray;
    private TouchPhase _touchPhase;


    private RaycastHit[] _hitsInfo;
    #endregion

    #region Unity full Methods
    void Awake()
    {
        _reference = this;

        _isPhoneDevice = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player);
    }


    void Update()
    {
        // With no cameras there is nothing to cast from, so no events are produced.
        if (InputCamerasArr != null)
        {
            if (_isPhoneDevice)
            {
                _touchesArr = Input.touches;

                for (int i = 0; i < _touchesArr.Length; i++)
                {
                    // Each touch is cast from every camera, so a touch over colliders seen by two
                    // cameras yields events from both.
                    foreach (Camera cam in InputCamerasArr)
                    {
                        _ray = cam.ScreenPointToRay(_touchesArr[i].position);

                        // RaycastAll returns every collider along the ray, not only the nearest,
                        // so stacked UI objects all receive the event.
                        checkTouchHits(Physics.RaycastAll(_ray.origin, _ray.direction, Mathf.Infinity, UI_Layers), i, cam);
                    }
                }
            }
            //if device is PC
            else
            {
                foreach (Camera cam in InputCamerasArr)
                    checkMouseHits(cam);
            }
        }
    }
    #endregion
    #region Touch or Mouse
    private void checkTouchHits(RaycastHit[] hitsInfo, int touchIndex, Camera camera)
    {
        if (OnMouseOrTouchEvent != null)
            for (int i = 0; i < hitsInfo.Length; i++)
            {
                _touchPhase = _touchesArr[touchIndex].phase;

                _mouseOrTouchEvent.type = MouseOrTouchType.None;

                // Moved and Stationary both count as hold, and Canceled is reported as a release,
                // not as Cancel.
                if (_touchPhase == TouchPhase.Stationary || _touchPhase == TouchPhase.Moved)
                    _mouseOrTouchEvent.type = MouseOrTouchType.TouchingOrHold;
                else if (_touchPhase == TouchPhase.Began)
                    _mouseOrTouchEvent.type = MouseOrTouchType.TouchOrMouseDown;
                else if (_touchPhase == TouchPhase.Ended || _touchPhase == TouchPhase.Canceled)
                    _mouseOrTouchEvent.type = MouseOrTouchType.DetouchOrMouseUp;

                if (_mouseOrTouchEvent.type != MouseOrTouchType.None)
                {
                    _mouseOrTouchEvent.pos = hitsInfo[i].point;
                    _mouseOrTouchEvent.mouseOrTouchIndex = touchIndex;


                    OnMouseOrTouchEvent(hitsInfo[i].collider, _mouseOrTouchEvent);
                }
            }
    }

    private void checkMouseHits(Camera camera)
    {
        if (OnMouseOrTouchEvent != null)
        {
            _mouseOrTouchEvent.type = MouseOrTouchType.None;

            // Down is tested first because the button also reads as held in the frame it goes
            // down, so that frame reports only TouchOrMouseDown. With the button idle the type
            // stays None and no ray is cast.
            if (Input.GetKeyDown(KeyCode.Mouse0))
                _mouseOrTouchEvent.type = MouseOrTouchType.TouchOrMouseDown;
            else if (Input.GetKey(KeyCode.Mouse0))
                _mouseOrTouchEvent.type = MouseOrTouchType.TouchingOrHold;
            else if (Input.GetKeyUp(KeyCode.Mouse0))
                _mouseOrTouchEvent.type = MouseOrTouchType.DetouchOrMouseUp;

            if (_mouseOrTouchEvent.type != MouseOrTouchType.None)
            {
                _ray = camera.ScreenPointToRay(Input.mousePosition);

                _hitsInfo = Physics.RaycastAll(_ray.origin, _ray.direction, Mathf.Infinity, UI_Layers);

                _mouseOrTouchEvent.mouseOrTouchIndex = 0;

                for (int i = 0; i < _hitsInfo.Length; i++)
                {
                    _mouseOrTouchEvent.pos = _hitsInfo[i].point;

                    OnMouseOrTouchEvent(_hitsInfo[i].collider, _mouseOrTouchEvent);
                }
            }
        }
    }
    #endregion

    #region Public Methods
    public void SetActive(bool state)
    {
        // Disabling the component stops Update, so no hit events are raised until it is enabled
        // again.
        this.enabled = state;
    }
    #endregion  
}
