/*
 * Character picker with a horizontally scrolling row of head icons that snaps to the icon nearest
 * the centre box. Start lists the available characters sorted by Priority. Init builds two icon
 * rows from the pool at the same positions: one on the scrolled content, which raises enter/exit
 * events that borrow big avatars, and one on BoxContentRect, which Update keeps aligned with the
 * content. GotoAvatar moves to an icon either at once or by a lerp run in Update, and a finished
 * lerp sets currentTarget, which the purchase button acts on. Selecting or going back plays the
 * Hide animation, after which OnEndHideAnimation reports the character id, or -1, to MainManager.
 */
using RTLService;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Menu_SelectCharacter : MonoBehaviour
{
    public GameObject MyGameObject;
    public Animator MyAnimator;
    public IconAvatarPool Pool;
    public UI_Menu_SelectCharacter_IconesPrefab IconesPrefab;
    public UI_Menu_SelectCharacter_IconesPrefab[] SmallAvatars;
    public UI_Menu_SelectCharacter_IconesPrefab[] SmallAvatars2;
    public UI_Menu_SelectCharacter_BigAvatar[] BigAvatars;
    public GameObject CoinObject;
    public GameObject TomanObject;
    public RectTransform MyRect;
    public RectTransform ContentRect;
    public RectTransform ImageRect;
    public RectTransform BoxContentRect;
    public RectTransform BoxRect;
    public RectTransform pe1;
    public RectTransform pe2;
    public Animator MovementAniamtor;
    public float firstPos;
    public float avatarsDistance;
    public float BigRangeMin;
    public float BigRangeMax;
    public Camera MyCam;
    public ScrollRect MyScroll;
    public Text MyTitleText;
    public GameObject CharacterPriceObj;
    public Text CharacterPriceText;
    public Text CharacterPurchaseButtonText;
    public Image CharacterPurchaseButtonImage;
    public Sprite GreenSpriteButton;
    public Sprite BlueSpriteButton;
    public Color GreenColor;
    public Color WhiteColor;
    public GameObject OfflinPlaeyrUsername;
    public Text OfflinePlayerUsernameText;
    /// <summary>
    /// currentTarget is the character the purchase button acts on and is set only when a lerp ends.
    /// _currentTarget is the destination of the latest GotoAvatar call.
    /// </summary>
    private int currentTarget;
    private int _currentTarget;
    public bool IsReady;
    /// <summary>
    /// Set by a touch and cleared by GoToNear, so snapping happens once per drag.
    /// </summary>
    private bool isDirty;
    private bool isTouched;
    /// <summary>
    /// Screen x of the centre box, computed once in Start; icons are compared against it when
    /// snapping.
    /// </summary>
    private float getCenterX;
    private bool isLerping;
    private float startLerpPos;
    private float endLerpPos;
    /// <summary>
    /// Seconds since the current lerp began.
    /// </summary>
    private float t;
    /// <summary>
    /// Available characters sorted by Priority. Indices here match SmallAvatars and SmallAvatars2.
    /// </summary>
    private List<CharacterDB.CharacterClass> myChars;
    /// <summary>
    /// Together with _selectedChracterNumber, this holds the outcome until OnEndHideAnimation
    /// reports it.
    /// </summary>
    private bool _isBack;
    private int _selectedChracterNumber;

    public event OnSelectCharacterDelegate OnSelectCharacterEnd;

    private void Start()
    {
        this.IsReady = false;
        this.getCenterX = Camera.main.WorldToScreenPoint(this.BoxRect.position).x;
        if (MainManager.Instance.CurrentGameMode == GameMode.Offline)
        {
            this.OfflinePlayerUsernameText.text = MainManager.Instance.LocalPlayersName[MainManager.Instance._currentLocalPlayerSetting].GetText();
            this.OfflinPlaeyrUsername.SetActive(true);
        }
        else
            this.OfflinPlaeyrUsername.SetActive(false);
        this.SearchChracters();
        this.Init(false);
        CoinSystem.Instance.ChangeCoinState(CoinSystem.CoinSystemState.Availble);
    }

    private void SearchChracters()
    {
        this.myChars = new List<CharacterDB.CharacterClass>();
        for (int index = 0; index < CharacterDB.Instance.Characters.Length; ++index)
        {
            if (CharacterDB.Instance.Characters[index].IsAvailbe)
                this.myChars.Add(CharacterDB.Instance.Characters[index]);
        }
        // Sorted by ascending Priority. List.Sort is not stable, so characters with equal Priority
        // can come in any order.
        this.myChars.Sort((x, y) => x.Priority.CompareTo(y.Priority));
    }

    /// <summary>
    /// Stops any lerp and hides the movement animation so the drag takes over; isDirty marks that a
    /// snap is due after release.
    /// </summary>
    public void OnTouch()
    {
        this.MovementAniamtor.SetBool("Show", false);
        this.isDirty = true;
        this.isTouched = true;
        this.isLerping = false;
    }

    public void OnDeTouch(BaseEventData data)
    {
        this.isTouched = false;
    }

    /// <summary>
    /// Lerps to the icon whose screen x is closest to the centre box. The strict &lt; keeps the
    /// earlier icon on a tie, and SmallAvatars must not be empty.
    /// </summary>
    private void GoToNear()
    {
        this.MyScroll.StopMovement();
        this.isDirty = false;
        UI_Menu_SelectCharacter_IconesPrefab charactureIconesPrefab = this.SmallAvatars[0];
        float nearestDistance = Mathf.Abs(charactureIconesPrefab.GetX() - this.getCenterX);
        foreach (UI_Menu_SelectCharacter_IconesPrefab smallAvatar in this.SmallAvatars)
        {
            float distance = Mathf.Abs(smallAvatar.GetX() - this.getCenterX);
            if (distance < nearestDistance)
            {
                charactureIconesPrefab = smallAvatar;
                nearestDistance = distance;
            }
        }
        this.GotoAvatar(charactureIconesPrefab.id, true);
    }

    private void SetTarget(int targetNumber)
    {
        this.currentTarget = targetNumber;
        this.MovementAniamtor.SetBool("Show", true);
    }

    /// <summary>
    /// Without lerp, the content jumps and the labels refresh at once. With lerp, Update moves the
    /// content and WaitforRefresh refreshes the labels 0.07 s later.
    /// </summary>
    public void GotoAvatar(int index, bool lerp = false)
    {
        this._currentTarget = index;
        if (!lerp)
        {
            Vector2 anchoredPosition = this.ContentRect.anchoredPosition;
            // Icon i sits at firstPos + i × avatarsDistance, so the offset is -(i ×
            // avatarsDistance). For example, i = 2 with a distance of 270 gives -540, which puts
            // that icon where icon 0 starts.
            anchoredPosition.x = -(this.SmallAvatars[index].MyRect.anchoredPosition.x - this.firstPos);
            this.ContentRect.anchoredPosition = anchoredPosition;
            this.RefreshMovement(index);
        }
        else
        {
            this.MovementAniamtor.SetBool("Show", false);
            this.t = 0.0f;
            this.startLerpPos = this.ContentRect.anchoredPosition.x;
            this.endLerpPos = -(this.SmallAvatars[index].MyRect.anchoredPosition.x - this.firstPos);
            this.isLerping = true;
            this.StartCoroutine(this.WaitforRefresh(0.07f, index, false));
        }
    }

    private IEnumerator WaitforRefresh(float s, int index, bool show = false)
    {
        yield return new WaitForSeconds(s);
        this.RefreshMovement(index);
        if (show)
            this.MovementAniamtor.SetBool("Show", true);
    }

    /// <summary>
    /// Purchased or free characters get the green select button with no price. Others get the blue
    /// buy button, the price, and either TomanObject or CoinObject depending on Cash.
    /// </summary>
    private void RefreshMovement(int index)
    {
        this.MyTitleText.text = this.myChars[index].FarsiName;
        if (this.myChars[index].IsPurchased || this.myChars[index].Price == 0)
        {
            this.CharacterPurchaseButtonImage.sprite = this.GreenSpriteButton;
            this.CharacterPurchaseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
            this.CharacterPurchaseButtonText.color = this.GreenColor;
            this.CharacterPriceObj.SetActive(false);
        }
        else
        {
            this.CharacterPurchaseButtonImage.sprite = this.BlueSpriteButton;
            this.CharacterPurchaseButtonText.text = "ﺪﯾﺮﺧ";
            this.CharacterPurchaseButtonText.color = this.WhiteColor;
            this.CharacterPriceText.text = MathHelper.GetStringWithComma(this.myChars[index].Price);
            this.CharacterPriceObj.SetActive(true);
            if (this.myChars[index].Cash)
            {
                this.TomanObject.SetActive(true);
                this.CoinObject.SetActive(false);
            }
            else
            {
                this.TomanObject.SetActive(false);
                this.CoinObject.SetActive(true);
            }
        }
    }

    public void Init(bool tryOne = false)
    {
        // Content width is (count - 1) × 270, so 5 characters give 1080; the image adds firstPos
        // on top.
        this.ContentRect.sizeDelta = new Vector2((this.myChars.Count - 1) * 270, this.ContentRect.sizeDelta.y);
        this.ImageRect.sizeDelta = new Vector2((this.myChars.Count - 1) * 270 + this.firstPos, this.ImageRect.sizeDelta.y);
        // Both arrays are rebuilt on every Init with new items from the pool.
        this.SmallAvatars = new UI_Menu_SelectCharacter_IconesPrefab[this.myChars.Count];
        this.SmallAvatars2 = new UI_Menu_SelectCharacter_IconesPrefab[this.myChars.Count];
        for (int index = 0; index < this.myChars.Count; ++index)
        {
            this.SmallAvatars[index] = this.Pool.GetFreeItem();
            Vector3 position = new Vector3(this.firstPos + index * this.avatarsDistance, 0.0f, 0.0f);
            // The id passed is the index into myChars, which GoToNear later hands back to
            // GotoAvatar.
            this.SmallAvatars[index].Init(this, index, this.ContentRect, false, position, this.myChars[index].HeadSprite, this.BigRangeMin, this.BigRangeMax, this.BoxRect, this.MyCam);
            this.SmallAvatars[index].Activate();
            // Only this first row raises enter/exit events.
            this.SmallAvatars[index].OnEnter += this.UI_Menu_SelectCharacter_OnEnter;
            this.SmallAvatars[index].OnExit += this.UI_Menu_SelectCharacter_OnExit;
        }
        for (int index = 0; index < this.myChars.Count; ++index)
        {
            this.SmallAvatars2[index] = this.Pool.GetFreeItem();
            Vector3 position = new Vector3(this.firstPos + index * this.avatarsDistance, 0.0f, 0.0f);
            // A second row of the same icons, parented to BoxContentRect and initialised with the
            // flag set to true.
            this.SmallAvatars2[index].Init(this, index, this.BoxContentRect, true, position, this.myChars[index].HeadSprite, this.BigRangeMin, this.BigRangeMax, this.BoxRect, this.MyCam);
            this.SmallAvatars2[index].Activate();
        }
        // Normally lerps to the first character and becomes ready after 0.2 s. With tryOne it goes
        // straight to reporting the result through OnEndHideAnimation.
        if (!tryOne)
        {
            this.GotoAvatar(0, true);
            this.Invoke("SetReady", 0.2f);
        }
        else
            this.OnEndHideAnimation();
    }

    private void SetReady()
    {
        this.IsReady = true;
    }

    /// <summary>
    /// Returns the first big avatar whose GameObject is inactive, or null when every one is in use.
    /// </summary>
    public UI_Menu_SelectCharacter_BigAvatar GetBigAvatar()
    {
        for (int index = 0; index < this.BigAvatars.Length; ++index)
        {
            if (!this.BigAvatars[index].MyGameObject.activeSelf)
                return this.BigAvatars[index];
        }
        return null;
    }

    /// <summary>
    /// Attaches a free big avatar to the icon that entered; when none is free, the icon goes
    /// without one.
    /// </summary>
    private void UI_Menu_SelectCharacter_OnEnter(int index)
    {
        Debug.Log("AWD");
        UI_Menu_SelectCharacter_BigAvatar bigAvatar = this.GetBigAvatar();
        if (bigAvatar == null)
            return;
        bigAvatar.Active(this.SmallAvatars[index]);
        this.SmallAvatars[index].BigAvatar = bigAvatar;
    }

    private void UI_Menu_SelectCharacter_OnExit(int index)
    {
        if (this.SmallAvatars[index].BigAvatar == null)
            return;
        this.SmallAvatars[index].BigAvatar.Deactive();
        this.SmallAvatars[index].BigAvatar = null;
    }

    /// <summary>
    /// Three paths for the current target. Owned characters are chosen and the hide animation
    /// started; Cash characters go through an in-app purchase; the rest are bought with coins, and
    /// a failed spend opens the coin store.
    /// </summary>
    public void OnClickPurchase()
    {
        if (this.myChars[this.currentTarget].IsPurchased)
        {
            this._selectedChracterNumber = this.myChars[this.currentTarget].Id;
            this._isBack = false;
            this.IsReady = false;
            this.MyAnimator.SetTrigger("Hide");
        }
        else if (this.myChars[this.currentTarget].Cash)
        {
            int num = -1;
            // Linear search for the item whose id matches the character's key; if several match,
            // the last one wins.
            for (int index = 0; index < InAppPurchases.Instance.items.Length; ++index)
            {
                if (InAppPurchases.Instance.items[index].id == this.myChars[this.currentTarget].CafeBazaarKey)
                    num = index;
            }
            if (num == -1)
                Debug.LogError("Cafe Bazzar Purchase coin not have key - " + this.currentTarget + " - " + this.myChars[this.currentTarget].CafeBazaarKey);
            else
                InAppPurchases.Instance.Buy(num, new InAppPurchases.inAppPurchaseDoneDelegate(this.UI_Menu_SelectCharacter_purchaseCharactureChanger));
        }
        else
            MainManager.Instance.UserManager.SpendCoin(this.myChars[this.currentTarget].Price, () =>
            {
                // Marks the character purchased, then refreshes the button after 0.07 s and shows
                // the movement animation again.
                this.myChars[this.currentTarget].Purchase();
                this.MovementAniamtor.SetBool("Show", false);
                this.StartCoroutine(this.WaitforRefresh(0.07f, this.currentTarget, true));
            }, () => CoinSystem.Instance.OnClickStore());
    }

    public void OnBackClick()
    {
        this._isBack = true;
        this.IsReady = false;
        this.MyAnimator.SetTrigger("Hide");
    }

    public void Active()
    {
        this.MyGameObject.SetActive(true);
        this.Init(false);
    }

    public void Deactive()
    {
        this.IsReady = false;
        this.MyAnimator.SetTrigger("Hide");
    }

    /// <summary>
    /// Reports the chosen character id, or -1 when the player went back.
    /// </summary>
    public void OnEndHideAnimation()
    {
        if (!this._isBack)
            MainManager.Instance.SelectCharacterResult(this._selectedChracterNumber);
        else
            MainManager.Instance.SelectCharacterResult(-1);
    }

    private void Update()
    {
        // Snaps once the finger is up and the scroll has slowed below 300 units per second.
        if (!this.isTouched && this.MyScroll.velocity.magnitude < 300f && this.isDirty)
            this.GoToNear();
        // Keeps the second icon row aligned with the scrolled content.
        if (Mathf.Abs(this.BoxContentRect.anchoredPosition.x - this.ContentRect.anchoredPosition.x) > 0.01f)
            this.BoxContentRect.anchoredPosition = this.ContentRect.anchoredPosition;
        if (!this.isLerping)
            return;
        this.t += Time.deltaTime;
        Vector2 anchoredPosition = this.ContentRect.anchoredPosition;
        // t × 5 reaches 1 after 0.2 s and Mathf.Lerp clamps beyond that, so every lerp takes about
        // 0.2 s whatever the distance.
        anchoredPosition.x = Mathf.Lerp(this.startLerpPos, this.endLerpPos, this.t * 5f);
        this.ContentRect.anchoredPosition = anchoredPosition;
        // Within 0.01 of the target, the lerp ends and currentTarget is updated.
        if (Mathf.Abs(this.endLerpPos - this.ContentRect.anchoredPosition.x) >= 0.01f)
            return;
        this.SetTarget(this._currentTarget);
        this.isLerping = false;
    }

    /// <summary>
    /// In-app purchase result. On failure a message is shown. On success DeactiveAdad is called and
    /// a message with the character's name in place of the * placeholder is shown; its callback
    /// marks the character purchased and refreshes the button.
    /// </summary>
    private void UI_Menu_SelectCharacter_purchaseCharactureChanger(int index, bool successful, string desc)
    {
        if (!successful)
        {
            SubDialogueSystem.Instance.ShowMessage(".ﺪﺷ ﻪﺟﺍﻮﻣ ﻞﻜﺸﻣ ﺎﺑ ﺎﻤﺷ ﺪﯾﺮﺧ" + System.Environment.NewLine + ".ﺪﯿﻨﻛ ﺵﻼﺗ ﺩﺪﺠﻣ ﺎﻔﻄﻟ", () => { });
        }
        else
        {
            MainManager.Instance.DeactiveAdad();
            SubDialogueSystem.Instance.ShowMessage(".ﺪﺷ ﻡﺎﺠﻧﺍ ﺖﯿﻘﻓﻮﻣ ﺎﺑ * ﺪﯾﺮﺧ".Replace("*", this.myChars[this.currentTarget].FarsiName), () =>
            {
                this.myChars[this.currentTarget].Purchase();
                this.MovementAniamtor.SetBool("Show", false);
                this.StartCoroutine(this.WaitforRefresh(0.07f, this.currentTarget, true));
            });
        }
    }

    public delegate void OnSelectCharacterDelegate(int numberOfCharacter);
}
