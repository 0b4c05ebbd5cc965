/*
 * Sets up and drives one character icon in the character-selection menu. Init places it under a
 * parent, assigns its sprite and picks a large or small look, and OnClick sends its id back to the
 * menu passed to Init. Deactivate clears the event subscribers, the big-avatar link and the parent
 * before the base Fish deactivation, so Init must run again before the icon is reused. Renderer
 * visibility callbacks switch all images in Images on or off together.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_Menu_SelectCharacter_IconesPrefab : Fish
{

    public GameObject MyGameObject;
    public GameObject BackImage;
    public Image DayereImageComponent;
    public Image ButtonImage;
    public Mask DayerMaskCompenent;
    private UI_Menu_SelectCharacter sc;
    public int id;
    public Image MyImage;
    public Image[] Images;
    public RectTransform MyRect;
    public float minSize = 1f;
    public float bigSize = 2f;
    private bool isEnter;
    private float _min;
    private float _max;
    private Camera mcamera;
    private RectTransform center;

    public event Action<int> OnEnter;
    public event Action<int> OnExit;

    public UI_Menu_SelectCharacter_BigAvatar BigAvatar;

    /// <summary>
    /// Unity calls this when no camera sees the renderer any more, so each image in Images stops
    /// drawing while off-screen.
    /// </summary>
    void OnBecameInvisible()
    {
        for (int i = 0; i < Images.Length; i++)
        {
            Images[i].enabled = false;
        }
    }

    void OnBecameVisible()
    {
        for (int i = 0; i < Images.Length; i++)
        {
            Images[i].enabled = true;
        }
    }

    /// <summary>
    /// Must run before OnClick, which relies on sc being set here; pos is applied as an anchored
    /// position relative to parent.
    /// </summary>
    public void Init(UI_Menu_SelectCharacter s, int _id, RectTransform parent, bool big, Vector3 pos, Sprite sprite, float min, float max, RectTransform Center, Camera mcam)
    {
        isEnter = false;
        sc = s;
        id = _id;
        _min = min;
        _max = max;
        MyImage.sprite = sprite;
        MyRect.parent = parent;
        MyRect.anchoredPosition = pos;



        // The big variant is scaled by bigSize (2 by default) and hides its back image, circle
        // image and mask, and turning off raycastTarget stops clicks on it; the small variant at
        // minSize (1) restores all four.
        if (big)
        {
            MyRect.localScale = new Vector3(bigSize, bigSize, bigSize);
            BackImage.SetActive(false);
            DayereImageComponent.enabled = false;
            DayerMaskCompenent.enabled = false;
            ButtonImage.raycastTarget = false;
        }
        else
        { 
            MyRect.localScale = new Vector3(minSize, minSize, minSize);
            BackImage.SetActive(true);
            DayereImageComponent.enabled = true;
            DayerMaskCompenent.enabled = true;
            ButtonImage.raycastTarget = true;
        }
    }

    public override void Deactivate()
    {
        
        OnEnter = null;
        OnExit = null;
        BigAvatar = null;
        // The icon stays unparented until the next Init assigns MyRect.parent again.
        MyRect.parent = null;
        base.Deactivate();
    }
   
    /// <summary>
    /// Projects the icon's world position through the camera tagged MainCamera and returns the
    /// horizontal screen-pixel coordinate.
    /// </summary>
    public float GetX()
    {
        return Camera.main.WorldToScreenPoint(MyRect.position).x; 
    }

    public void OnClick()
    {
       
        sc.GotoAvatar(id, true);
    }
   
}
