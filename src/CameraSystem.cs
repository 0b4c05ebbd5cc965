/*
 * Keeps an orthographic camera inside the background's CameraArea rectangle. Free mode leaves the
 * camera alone, while target mode eases it toward a transform plus an offset every frame, clamped
 * by CheckPos. Following pauses while the view is touched and for touchWaitTime after release.
 * Move and ZoomTo test the proposed view rectangle against the bounds. When a new size would not
 * fit, ZoomTo shifts the camera through MoveWithZoom, which applies the zoom only if the shift
 * landed. Arrow keys and A drive the same methods from the keyboard.
 */
using UnityEngine;


public class CameraSystem : MonoBehaviour
{
    public enum CamMode
    {
        free,
        target
    }


    public Camera MyCamera;

    public Transform MyCameraTransform;

    public PlayerMovement Player;

    public BackgroundElement MyBackElement;

    /// <summary>
    /// The visible world height is twice orthographicSize, so size 5 gives height 10, and with
    /// aspect 1.6 the width is 16.
    /// </summary>
    float height
    {
        get
        {
            return 2f * MyCamera.orthographicSize;
        }
    }
    float width
    {
        get
        {
            return height * MyCamera.aspect;
        }
    }
    /// <summary>
    /// The bounds are CameraArea's edges: x to x+width and y to y+height.
    /// </summary>
    float xmax
    {
        get
        {
            return MyBackElement.CameraArea.x + MyBackElement.CameraArea.width;
        }
    }
    float xmin
    {
        get
        {
            return MyBackElement.CameraArea.x;
        }
    }
    float ymax
    {
        get
        {
            return MyBackElement.CameraArea.y + MyBackElement.CameraArea.height;
        }
    }

    float ymin
    {
        get
        {
            return MyBackElement.CameraArea.y;
        }
    }
    /// <summary>
    /// Each axis steps only if the whole view stays strictly inside the area; a blocked axis stays
    /// put. For example, with xmax 100, width 16, pos.x 90 and value.x 3, the right edge would
    /// reach 101, so x does not change.
    /// </summary>
    public void Move(Vector2 value)
    {
        Vector3 _lastPos;
        var pos = MyCameraTransform.position;
        _lastPos = pos;
        // x
        if ((pos.x + value.x + width / 2 < xmax && pos.x + value.x - width / 2 > xmin))
        {
            pos.x = pos.x + value.x;
        }

        // y
        if ((pos.y + value.y + height / 2 < ymax && pos.y + value.y - height / 2 > ymin))
        {
            pos.y = pos.y + value.y;
        }


        // x
        if ((pos.x  + width / 2 > xmax || pos.x - width / 2 < xmin))
        {
            pos.x =_lastPos.x;
        }

        // y
        if ((pos.y  + height / 2 > ymax && pos.y - height / 2 < ymin))
        {
            pos.y = _lastPos.y;
        }

        MyCameraTransform.position =  pos;
    }
	
	/// <summary>
	/// Same per-axis test as Move. fin records whether a step landed, and the zoom is applied only
	/// then.
	/// </summary>
	public void MoveWithZoom(Vector2 moveValue, float zoomValue )
    {

        // Moves under 0.1 on both axes return without zooming. This is also where ZoomTo's call
        // ends when it computed no shift.
        if (Mathf.Abs(moveValue.x) < 0.1f && Mathf.Abs(moveValue.y) < 0.1f)
            return;

        Vector3 _lastPos;
        var pos = MyCameraTransform.position;
        _lastPos = pos;
        bool fin = false;
        // x
        if ((pos.x + moveValue.x + width / 2 < xmax && pos.x + moveValue.x - width / 2 > xmin))
        {
            pos.x = pos.x + moveValue.x;
            fin = true;
        }

        // y
        if ((pos.y + moveValue.y + height / 2 < ymax && pos.y + moveValue.y - height / 2 > ymin))
        {
            pos.y = pos.y + moveValue.y;
            fin = true;
        }


        // x
        if ((pos.x + width / 2 > xmax || pos.x - width / 2 < xmin))
        {
            pos.x = _lastPos.x;
            // A restored x clears fin even if y moved.
            fin = false;
        }

        // y
        if ((pos.y + height / 2 > ymax && pos.y - height / 2 < ymin))
        {
            pos.y = _lastPos.y;
            fin = false;
        }

        MyCameraTransform.position = pos;
        if(fin)
            ZoomTo(zoomValue);
    }

    /// <summary>
    /// value is the new orthographicSize; values outside MinZoom to MaxZoom are ignored.
    /// </summary>
    public void ZoomTo(float value)
    {
        if (value < MinZoom || value > MaxZoom)
            return;
        var pos = MyCameraTransform.position;
        
        float newH = 2f * value;
        float newW = (newH * MyCamera.aspect);

        // If the new view fits around the current centre, the size is applied directly.
        if ((pos.x + newW / 2 < xmax && pos.x - newW/2 > xmin && pos.y + newH / 2 < ymax && pos.y - newH/2 > ymin))
        {
            MyCamera.orthographicSize = value;
            return;
        }
        else
        {
            // An area no larger than the new view in either axis has no position that fits, so the
            // zoom is dropped.
            if (xmax - xmin <= newW)
                return;

            if (ymax - ymin <= newH)
                return;

            float newX=0, newY=0;
            bool ymove = false,   xmove = false;

            if ((pos.x + newW / 2 > xmax || pos.x - newW / 2 < xmin ))
                xmove = true;
            if ((pos.y + newH / 2 > ymax || pos.y - newH / 2 < ymin))
                ymove = true;
            // When the camera is closer to xmin, newX is the growth in width and the camera shifts
            // right; otherwise it shifts left by the same amount. For example, width 16 growing to
            // 20 near the left edge gives newX 4, passed on halved as a shift of 2.
            if(xmove)
            if(Mathf.Abs(pos.x - xmax) > Mathf.Abs(pos.x - xmin))
            {
                if (pos.x < xmax)
                    newX = newW - width;
            }
            else
            {
                    if (pos.x > xmin)
                        newX = width - newW;
            }

            if(ymove)
                if (Mathf.Abs(pos.y - ymax) > Mathf.Abs(pos.y - ymin))
                {
                    if (pos.y < ymax)
                        newY = newH - height;
                }
                else
                {
                    if (pos.y > ymin)
                        newY = height -newH;
                }


            // The shift is half the size change, which is how far each edge grows.
            MoveWithZoom(new Vector2(newX/2, newY/2)  ,value);
        }




    }
    /// <summary>
    /// Clamps a wanted centre so the current view stays inside the area; target following uses it
    /// each frame.
    /// </summary>
    public void CheckPos(ref Vector2 pos)
    {
        if ((pos.x - width / 2 < xmin || pos.x + width / 2 > xmax))
        {
            pos.x = Mathf.Clamp(pos.x, xmin + width / 2f, xmax - width / 2f);
        }
        if ((pos.y - height / 2 < ymin || pos.y + height / 2 > ymax))
        {
            pos.y = Mathf.Clamp(pos.y, ymin + height / 2f, ymax - height / 2f);
        }
    }

    bool isAvailblePoint(Vector2 point)
    {
        if (point.x < xmin || point.x > xmax || point.y < ymin || point.y > ymax)
            return false;
        
        return true;
    }



    /// <summary>
    /// Remembered so SetLastTarget can resume following after SetFree.
    /// </summary>
    Transform _lastTarget;
    Vector2 _lastOffset;
    public void SetLastTarget()
    {
        TargetCam = _lastTarget;
        TargetOffset = _lastOffset;
        CurrentMode = CamMode.target;
    }

    public void SetTarget(Transform target, Vector2 _offset)
    {
        TargetCam = target;
        _lastTarget = TargetCam;
        TargetOffset = _offset;
        _lastOffset = TargetOffset;
        CurrentMode = CamMode.target;
    }

    public void SetFree()
    {
        CurrentMode = CamMode.free;
    }

    public Transform TargetCam;

    public Vector2 TargetOffset;
    
    public CamMode CurrentMode;

    Vector2 p;


    public bool Touched;
    bool waited;
    float dontTouchTimeCurrent;

    public float touchWaitTime = 1;
    public void Update()
    {
        switch (CurrentMode)
        {
            case CamMode.free:
                break;
            case CamMode.target:
                // Follows only while untouched. Lerp with deltaTime*5 closes about 10% of the gap
                // per frame at 0.02 s.
                if (!Touched)
                {
                    p = new Vector2(MyCameraTransform.position.x, MyCameraTransform.position.y);
                    p.x = TargetCam.position.x + TargetOffset.x;
                    p.y = TargetCam.position.y + TargetOffset.y;

                    CheckPos(ref p);
                    MyCameraTransform.position = Vector3.Lerp(MyCameraTransform.position, new Vector3(p.x, p.y, MyCameraTransform.position.z), Time.deltaTime * 5);
                }
                else
                {
                    // waited is set by a release. Once touchWaitTime seconds pass, following
                    // resumes. The countdown only runs in target mode.
                    if (waited)
                    {
                        dontTouchTimeCurrent += Time.deltaTime;

                        if (dontTouchTimeCurrent > touchWaitTime)
                        {
                            waited = false;
                            Touched = false;
                        }
                    }
                }
                break;
            default:
                break;
        }

        // Each held arrow key steps 1 unit per frame through Move's bounds checks.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Move(new Vector2(1, 0));
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Move(new Vector2(-1, 0));
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            Move(new Vector2(0, 1));
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            Move(new Vector2(0, -1));
        }

        if (Input.GetKey(KeyCode.A))
        {
            // A held A key grows the size by 1 each frame until MaxZoom or the bounds stop it.
            ZoomTo(MyCamera.orthographicSize +1);

        }
    }
    public float MinZoom;

    public float MaxZoom;

    /// <summary>
    /// A touch sets Touched and cancels any countdown. A release only starts the countdown if the
    /// view was touched, so Touched stays true until the timer runs out.
    /// </summary>
    public void SetTouchState(bool touched)
    {
        if (!touched)
        {
            if (Touched)
            {
                waited = true;
                dontTouchTimeCurrent = 0;
            }
        }
        else
        {
            Touched = touched;
            waited = false;
            dontTouchTimeCurrent = 0;
        }
    }
}
