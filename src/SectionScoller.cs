/*
 * Implements a horizontally paged menu. Init lays the sections out SpaceDistance apart under a
 * generated parent. Dragging on the scroller's UiObject moves that parent within [_minPos, 0], and
 * on release or cancel the parent glides at ScrollSpeed to a page boundary. A section's release
 * reaches the scroller through SectionObj and becomes OnSectionSelect only for a tap: released
 * before _maxDelayToSelect runs out and moved no more than MaxMoveToSelect. Init must run before
 * the first drag so that the sections and the lower bound exist.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Reports its index to the owning scroller when a touch is released over it; Init must have run
/// first, since the handler uses the stored scroller.
/// </summary>
[RequireComponent(typeof(UiObject))]
public class SectionObj : MonoBehaviour
{
    private SectionScroller _mySectionScroller;

    private int _id;

    public virtual void Start()
    {
        GetComponent<UiObject>().OnDetouchOrMouseUpEvent += _ui_object_OnDetouchOrMouseUpEvent;
    }

    public void Init(int id, SectionScroller scroller)
    {
        this._id = id;

        _mySectionScroller = scroller;
    }

    private void _ui_object_OnDetouchOrMouseUpEvent(Vector3 pos, int index)
    {
        _mySectionScroller.OnSectionDetouchOrMouseUp(this._id);
    }
}

[RequireComponent(typeof(UiObject))]
public abstract class SectionScroller : MonoBehaviour
{
    /// <summary>
    /// True while the current touch may still count as a tap; it is cleared by elapsed time or by
    /// movement.
    /// </summary>
    private bool _canSectionSelected = true;
    public float SpaceDistance = 500;
    public float MaxMoveToSelect = 15;
    public float MinMoveToScroll = 30;
    public float ScrollSpeed = 900;

    private float _maxDelayToSelect = .2f;

    private bool _touchedBefore = false;
    private bool _moving = false;
    /// <summary>
    /// The finger's offset from the parent at press time, so dragging keeps the content from
    /// jumping to the finger.
    /// </summary>
    private float _deltaPos = 0;
    private float _deltaMove = 0;
    private float _startPos = 0;
    /// <summary>
    /// The most negative x the parent may reach, which puts the last section at the origin; set by
    /// Init.
    /// </summary>
    private float _minPos = 0;
    private float _destPos = 0;

    private Transform _parentTr = null;
    private SectionObj[] _sectionsArr;

    public virtual void Awake()
    {
        // Sections move as one by shifting this generated child, so the scroller's own transform
        // and collider stay in place.
        _parentTr = new GameObject("ParentObj").transform;
        _parentTr.parent = transform;
        _parentTr.localPosition = Vector3.zero;
    }

    public virtual void Start()
    {
        GetComponent<UiObject>().OnTouchOrMouseEvent += SectionScroller_OnTouchOrMouseEvent;
    }

    private void SectionScroller_OnTouchOrMouseEvent(MouseOrTouchEvent mouseOrTouchEvent)
    {
        switch (mouseOrTouchEvent.type)
        {
            case MouseOrTouchType.None:
                break;
            case MouseOrTouchType.TouchOrMouseDown:
                // Another press during a drag is ignored until the current touch is released.
                if (!_touchedBefore)
                {
                    _moving = false;

                    _canSectionSelected = _touchedBefore = true;

                    _startPos = _parentTr.localPosition.x;
                    _deltaPos = mouseOrTouchEvent.pos.x - _parentTr.localPosition.x;

                    // After _maxDelayToSelect seconds this clears _canSectionSelected, so a long
                    // press never selects.
                    StartCoroutine(iDeactiveSelecting());
                }
                break;
            case MouseOrTouchType.TouchingOrHold:
                if (_touchedBefore)
                {
                    // Clamped to [_minPos, 0], so the first section can't be pulled right of the
                    // origin and the last can't be pulled left of it.
                    _parentTr.localPosition = new Vector3(Mathf.Min(Mathf.Max(_minPos, mouseOrTouchEvent.pos.x - _deltaPos), 0), 0, 0);

                    if (_canSectionSelected)
                    {
                        if (Mathf.Abs(_startPos - _parentTr.localPosition.x) > MaxMoveToSelect)
                        {
                            _canSectionSelected = false;
                        }
                    }
                }
                break;
            case MouseOrTouchType.DetouchOrMouseUp:
            // Cancel comes from UiObject when hits on the collider stop without a release, and it
            // snaps the same way a release does.
            case MouseOrTouchType.Cancel:
                if (Mathf.Abs(_startPos - _parentTr.localPosition.x) > MinMoveToScroll)
                {
                    // A real drag advances one whole page in its direction. With SpaceDistance 500
                    // and three sections (_minPos -1000), dragging left from 0 to -120 gives
                    // -0.24, which truncates to 0; moving left subtracts 1, so the target is -500.
                    // Dragging right from -500 to -380 gives -0.76, which truncates to 0 with
                    // nothing subtracted, so the target is 0.
                    _destPos = Mathf.Max(_minPos, ((int)((_parentTr.localPosition.x / SpaceDistance)) - ((_startPos > _parentTr.localPosition.x) ? 1 : 0)) * SpaceDistance);
                }
                else
                {
                    // A short move rounds to the nearest page: -260 / 500 = -0.52 rounds to -1, so
                    // the parent returns to -500.
                    _destPos = Mathf.RoundToInt(_parentTr.localPosition.x / SpaceDistance) * SpaceDistance;
                }
                _moving = true;
                // Cleared here so that the next press starts a new drag.
                _touchedBefore = false;
                break;
        }
    }

    public virtual void Update()
    {
        if (_moving)
        {
            // Steps toward _destPos at ScrollSpeed units per second and lands exactly on it
            // instead of overshooting, which also ends the glide.
            if (_destPos < _parentTr.localPosition.x)
            {
                float f = _parentTr.localPosition.x - ScrollSpeed * Time.deltaTime;
                if (f < _destPos)
                {
                    f = _destPos;
                    _moving = false;
                }

                _parentTr.localPosition = new Vector3(f, 0, 0);
            }
            else
            {
                float f = _parentTr.localPosition.x + ScrollSpeed * Time.deltaTime;
                if (f > _destPos)
                {
                    f = _destPos;
                    _moving = false;
                }

                _parentTr.localPosition = new Vector3(f, 0, 0);
            }
        }
    }
    private IEnumerator iDeactiveSelecting()
    {
        yield return new WaitForSeconds(_maxDelayToSelect);

        _canSectionSelected = false;
    }

    public void Init(SectionObj[] sectionsArr)
    {
        this._sectionsArr = sectionsArr;

        // Three sections 500 apart give -1000, the x at which the last section sits at the
        // scroller's origin.
        _minPos = -(_sectionsArr.Length - 1) * SpaceDistance;

        for (int i = 0; i < _sectionsArr.Length; i++)
        {
            _sectionsArr[i].Init(i, this);

            _sectionsArr[i].transform.parent = _parentTr;
            _sectionsArr[i].transform.localPosition = new Vector3(i * SpaceDistance, 0, 0);
        }
    }

    public void OnSectionDetouchOrMouseUp(int id)
    {
        // Releases after a drag, after a slow press, or after a tap that moved too far are dropped
        // here.
        if (_canSectionSelected)
            OnSectionSelect(id);
    }

    public abstract void OnSectionSelect(int id);
}
