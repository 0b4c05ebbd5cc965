/*
 * Turns touch-pad drags into bounded camera moves on CameraSystem and the zoom slider into ZoomTo
 * calls. A touch is handled only while CameraDicingFrozen is set and the dice system is active and
 * able to dice (CanDicing); a release always is. Touch start and end also tell DiceController to
 * begin or end watching around. A drag marks the camera as touched so that following pauses.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamControlTest : MonoBehaviour {



    public TouchPad MyTouchPad;

    public Transform CamTransform;

    public Slider MyZoomSlider;

    public float ratio = 1;

    public CameraSystem cm;

    private Vector3 _lastPos;
    // Use this for initialization
    void Start () {
        MyTouchPad.OnTouch += MyTouchPad_OnTouch;
	}

    /// <summary>
    /// Any touch but a release failing the gate returns before the phase switch, so a drag always
    /// ends.
    /// </summary>
    private void MyTouchPad_OnTouch(int id, Vector3 pos, TouchPhase phase)
    {
        bool release = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
        if (CoreManager.Instance.CameraDicingFrozen)
        {
            if (DiceController.Instance.SystemObj.activeSelf)
            {
                if (!DiceController.Instance.CanDicing && !release)
                    return;
            }
            else if (!release)
                return;
        }
        else if (!release)
            return;

        switch (phase)
        {
            case TouchPhase.Began:
                _lastPos = pos;
                if(DiceController.Instance.SystemObj.activeSelf)
                {
                    DiceController.Instance.WatchAround_StartTouching();
                }
                break;
            case TouchPhase.Canceled:
                // Releasing starts CameraSystem's countdown before following resumes.
                cm.SetTouchState(false);
                if (DiceController.Instance.SystemObj.activeSelf)
                {

                    DiceController.Instance.WatchAround_EndTouching();
                }
                break;
            case TouchPhase.Ended:
                cm.SetTouchState(false);
                if (DiceController.Instance.SystemObj.activeSelf)
                {
                    DiceController.Instance.WatchAround_EndTouching();
                }
                break;
            case TouchPhase.Moved:
                cm.SetTouchState(true);
                // The delta is divided by ratio and negated so the camera moves against the
                // finger. A 10 pixel drag right with ratio 2 moves the camera by -5 in x.
                Vector3 delta = (pos - _lastPos);

                cm.Move(new Vector2(-delta.x / ratio, -delta.y / ratio));
                _lastPos = pos;
            break;
            case TouchPhase.Stationary:
                // Refreshing the last position on a still finger stops stale deltas when the drag
                // resumes.
                _lastPos = pos;
                    break;



        }

    }

    public void Move(Vector3 pos)
    {
        // Moves the transform directly, without CameraSystem's bounds checks.
        CamTransform.position -= pos/ratio;
    }

    public void Zoom(float z)
    {
        // The zoom level comes from the slider's value, not from z.
        cm.ZoomTo(MyZoomSlider.value);
    }
}
