/*
 * Builds and runs a horizontally scrolling level picker. _intiButtons takes one pooled button per
 * environment and chains each one to the one before it. It also sizes the scroll content so that
 * level i sits at offset -i * everyLevelNumber. Each frame, Update eases the content toward a snap
 * target and highlights whichever level is nearest. Touch stops the easing, and release snaps to
 * the nearest level. Select and back both set isbakc and then trigger the Hide animation, and
 * OnEndHideAniamtion reports either -1 or the chosen index to MainManager.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

public class UI_Menu_SelectLevel : MonoBehaviour
{
   
    public Animator MyAnimator;
    public SelectLevelButtonPool LevelButtonPool;
    public Ui_Menu_SelectLevel_Button[] MyLvelsButtons;
    public RectTransform ContentRect;
    public RectTransform ImageRect;
    public RectTransform CanvasRect;
    public float StartSpace = 200f;
    private int _currentTarget = -1;
    private int _lastId = -1;
    public Text EnteryText;
    public Text ReawrdText;
    public Animator CoinAnimator;
    public Animator CupAnimator;

    void Start()
    {
        Active();
    }


    public void Active()
    {
        _intiButtons();


        UI_Menu_SelectLevel_OnClickEvent(0);
        CoinSystem.Instance.ChangeCoinState(CoinSystem.CoinSystemState.Availble);
    }

    private void _intiButtons()
    {

        MyLvelsButtons = new Ui_Menu_SelectLevel_Button[EnvironmentDB.Instance.Envs.Length];


        Vector2 cp = ContentRect.sizeDelta;
        // Example: StartSpace 200, five environments, canvas 1280 wide gives 400 + 440 + 1200 -
        // 1280 = 760, so everyLevelNumber is 760 / 4 = 190.
        cp.x = StartSpace*2 + (440 + ((MyLvelsButtons.Length - 1) * 300)) - CanvasRect.sizeDelta.x;
        everyLevelNumber = cp.x / (MyLvelsButtons.Length - 1);
        ContentRect.sizeDelta = cp;

        // The image spans the canvas plus the content width, so it covers the whole scroll range.
        ImageRect.sizeDelta = new Vector2(CanvasRect.sizeDelta.x + ContentRect.sizeDelta.x, ImageRect.sizeDelta.y);

        for (int i = 0; i < MyLvelsButtons.Length; i++)
        {
            MyLvelsButtons[i] = LevelButtonPool.GetFreeItem();

            if (i == 0)
            {

                MyLvelsButtons[i].Init(ContentRect, new Vector2(StartSpace, 0), i);
            }
            else
            {

                // Each later button is passed the previous one as its brother, so its own Update
                // keeps it pinned to that button's NextPivotRect.
                MyLvelsButtons[i].Init(ContentRect, MyLvelsButtons[i - 1].NextPivotRect.position, i, MyLvelsButtons[i - 1]);
            }
            MyLvelsButtons[i].Activate();
            MyLvelsButtons[i].OnClickEvent += UI_Search;
        }
    }

    /// <summary>
    /// The CurrentState setter ignores repeated values, so only buttons whose state actually
    /// changes replay an animation.
    /// </summary>
    private void UI_Menu_SelectLevel_OnClickEvent(int id)
    {
        _currentTarget = id;

        for (int i = 0; i < MyLvelsButtons.Length; i++)
        {
            if (i == id)
                MyLvelsButtons[i].CurrentState = Ui_Menu_SelectLevel_Button.state.big;
            else
                MyLvelsButtons[i].CurrentState = Ui_Menu_SelectLevel_Button.state.small;
        }
    }

    bool isLerping;
    float startLerp, endLerp;
    float t = 0;
    float everyLevelNumber;

    void LerpTo(float x)
    {
        isLerping = true;
        t = 0;

        startLerp = ContentRect.anchoredPosition.x;
        endLerp = x;
    }

    void Update()
    {
        if (isLerping)
        {
            t += Time.deltaTime;
            Vector2 c = ContentRect.anchoredPosition;
            // Multiplying by 6 makes the ease reach its end after about 1/6 second, because
            // Mathf.Lerp clamps its factor at 1.
            c.x = Mathf.Lerp(startLerp, endLerp, t*6);
            ContentRect.anchoredPosition = c;

            if (Mathf.Abs(ContentRect.anchoredPosition.x - endLerp) < 0.1f)
            {
                isLerping = false;
            }
        }

        // The search looks for the level offset nearest the content position, and the strict <
        // keeps the lower index on ties. With spacing 190 and x = -300, level 1 is 110 away and
        // level 2 is 80 away, so target becomes 2.
        int target = 0;
        for (int i = 0; i < MyLvelsButtons.Length; i++)
        {
            if (Mathf.Abs(-i * everyLevelNumber - ContentRect.anchoredPosition.x) < Mathf.Abs(-target * everyLevelNumber - ContentRect.anchoredPosition.x))
            {
                target = i;
            }
        }

        // Highlighting runs only when the nearest level changes, so a drag re-highlights once per
        // level crossed rather than every frame.
        if (_lastId != target)
        {
            _lastId = target;
            UI_Menu_SelectLevel_OnClickEvent(target);
        }
    }

    /// <summary>
    /// In online mode the entry coin is spent first: the first callback hides the menu, and the
    /// second opens the coin store. In offline mode the menu hides at once with no spending.
    /// </summary>
    public void OnSelectClick()
    {
        if (MainManager.Instance.CurrentGameMode == GameMode.Online)
        {
            MainManager.Instance.UserManager.SpendCoin(EnvironmentDB.Instance.Envs[_currentTarget].EntryCoin,
                delegate
                {
                    isbakc = false;
                    MyAnimator.SetTrigger("Hide");
                
                }, delegate
                {

                    CoinSystem.Instance.OnClickStore();
                });
        }
        else
        {
            isbakc = false;
            MyAnimator.SetTrigger("Hide");
        }
    }

    public void OnBackClick()
    {
        isbakc = true;

        MyAnimator.SetTrigger("Hide");
    }

    bool isbakc;

    /// <summary>
    /// Reports -1 after a back click and the selected index otherwise, so isbakc must be set before
    /// Hide is triggered.
    /// </summary>
    public void OnEndHideAniamtion()
    {
        if (isbakc)
        {
            MainManager.Instance.SelectLevelResult(-1);
        }
        else
        { 
            MainManager.Instance.SelectLevelResult(_currentTarget);
        }
    
    }

    bool isTouch;
    public void OnTouch()
    {
        isTouch = true;
        // Stops any snap in progress so it does not fight the user's drag.
        isLerping = false;
    }

    public void OnDetouch()
    {
        isTouch = false;


        int target = 0;
        for (int i = 0; i < MyLvelsButtons.Length; i++)
        {
            if (Mathf.Abs(-i * everyLevelNumber - ContentRect.anchoredPosition.x) < Mathf.Abs(-target * everyLevelNumber - ContentRect.anchoredPosition.x))
            {
                target = i;
            }
        }

        // On release, eases to the nearest level and highlights it at once.
        LerpTo(-target * everyLevelNumber);
        UI_Menu_SelectLevel_OnClickEvent(target);
    }

    public void UI_Search(int id)
    {
        // A button click scrolls straight to that button's level.
        LerpTo(-id * everyLevelNumber);
        UI_Menu_SelectLevel_OnClickEvent(id);

    }

    static Action ip;
}
