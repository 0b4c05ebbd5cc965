/*
 * Represents one pooled level button in the level picker. Init fills the title, the coin texts for
 * the current game mode and the icon, then parents and places the button. When a brother is given,
 * Update copies the brother's NextPivotRect position every frame, so the buttons form a chain that
 * follows one another as they resize. Setting CurrentState triggers GoBig or GoSmall and raises
 * OnStartChanging, and OnEndAnimation raises OnEndChanging; a follower toggles IsLockPos from
 * these two events. Deactivate removes the subscriptions added in Init.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Ui_Menu_SelectLevel_Button : Fish
{

    public RectTransform MyRect;
    public RectTransform NextPivotRect;

    public enum state
    {
        big,
        small,
    }

    public Animator MyAnimator;
    public Ui_Menu_SelectLevel_Button Brother;

    public GameObject OnlineCoin;
    public GameObject OnlineReward;
    
    public GameObject OfflineCoin;


    public Text Title;
    public Text EntryCoinText;
    public Text RewardCoinText;
    public Text OfflineEntryCoin;
    private int _id;
    public Image MyIocnImage;
    public Animator CoinAnimator;
    public Animator CupAnimator;

    public event Action OnStartChanging;
    public event Action OnEndChanging;
    public event Action<int> OnClickEvent;

    public void Init(RectTransform parent, Vector3 pos, int id, Ui_Menu_SelectLevel_Button brother = null)
    {
        _id = id;
        Title.text = EnvironmentDB.Instance.Envs[id].FarsiName;


        // Offline mode hides all three coin groups and fills only OfflineEntryCoin. Online mode
        // shows the entry cost and the first-place reward, Rewards[0].
        if (MainManager.Instance.CurrentGameMode == GameMode.Offline)
        {

            OnlineCoin.SetActive(false);
            OfflineCoin.SetActive(false);
            OnlineReward.SetActive(false);
            

            OfflineEntryCoin.text = MathHelper.GetStringWithComma( EnvironmentDB.Instance.Envs[id].OfflineEntryCoin);
        }
        else 
        {
            OnlineReward.SetActive(true);
            OnlineCoin.SetActive(true);
            OfflineCoin.SetActive(false);
            EntryCoinText.text = MathHelper.GetStringWithComma(EnvironmentDB.Instance.Envs[id].EntryCoin);
            RewardCoinText.text = MathHelper.GetStringWithComma(EnvironmentDB.Instance.Envs[id].Rewards[0]);
        }


        MyIocnImage.sprite = EnvironmentDB.Instance.Envs[id].MyIcon;

        // The first button in the chain has no brother and keeps the position given here.
        if (brother != null)
        {
            Brother = brother;
            Brother.OnStartChanging += Brother_OnStartChanging;
            Brother.OnEndChanging += Brother_OnEndChanging;
        }

        MyRect.parent = parent;

        MyRect.localScale = new Vector3(1, 1, 1);
        // anchoredPosition is a Vector2, so the z copied from pos is dropped.
        Vector3 p = MyRect.position;
        p.y = pos.y;
        p.x = pos.x;
        p.z = pos.z;
        MyRect.anchoredPosition = p;
    }

    bool IsLockPos;

    void Brother_OnEndChanging()
    {
        IsLockPos = false;
    }

    void Brother_OnStartChanging()
    {
        IsLockPos = true;
    }

    void Update()
    {
        if (Brother != null)
        {
            // Following the brother every frame means that when the brother scales and its pivot
            // moves, this button moves too.
            MyRect.position = Brother.NextPivotRect.position;
        }
    }

    public event Action OnTouch;
    public event Action OnDetouch;

    public override void Deactivate()
    {
        // Unsubscribing keeps a reused brother from changing this button's IsLockPos after
        // deactivation.
        if (Brother != null)
        {
            Brother.OnStartChanging -= Brother_OnStartChanging;
            Brother.OnEndChanging -= Brother_OnEndChanging;
        }
        base.Deactivate();
    }

    

    private state _currentState;

    public state CurrentState
    {
        get { return _currentState; }
        set
        {
            // Assigning the current value does nothing. A fresh button starts as big, the first
            // enum member, so setting big on it triggers no animation or event.
            if (value == _currentState)
            {
                return;
            }
            _currentState = value;
            switch (value)
            {
                case state.big:
                    MyAnimator.SetTrigger("GoBig");
                    break;
                case state.small:
                    MyAnimator.SetTrigger("GoSmall");
                    break;
                default:
                    break;
            }
            if (OnStartChanging != null)
            {
                OnStartChanging();
            }

        }
    }


    public void OnEndAnimation()
    {
        // Pairs with OnStartChanging from the CurrentState setter and marks the end of the size
        // change.
        if (OnEndChanging != null)
        {
            OnEndChanging();
        }
    }

    public void OnClick()
    {
        if (OnClickEvent != null)
        {
            // Sends this button's index, which UI_Menu_SelectLevel uses to scroll to the level.
            OnClickEvent(_id);
        }
    }
}
