/*
 * Runs the dice-rolling screen. Active sets up the faces, theme, an optional countdown and the UI,
 * then enables input 0.7 seconds later. While the die is held, DiceOnFinger keeps it spinning
 * above the finger, and Shoot throws it with a force scaled between MinForce and MaxForce. Update
 * waits for the die to come to rest, reads the top face, and raises OnEndDicing with that number,
 * with -1 for a tilted die, or with a random 1-6 when the countdown expires. A second state lets
 * the player look around the board and returns to dicing after an idle delay.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DiceController : MonoBehaviour
{

    public enum DicingState
    {
        Dining, WatchAround
    }

    [Serializable]
    public class DiceTheme {
        public Material Material;
        public Sprite[] Sides;
    }

    /// <summary>
    /// Handed to InputManager in Start as the cameras used for input.
    /// </summary>
    public Camera[] Cameras;

    /// <summary>
    /// Cleared by Active and Deactive, and set again by activeTouchPad 0.7 seconds after Active.
    /// </summary>
    public bool CanDicing = false;

    public delegate void OnEndDicingDelegate(int numberOfSide);
    /// <summary>
    /// Receives a face number, -1 for a die resting tilted, or a random 1-6 when the countdown
    /// expires.
    /// </summary>
    public event OnEndDicingDelegate OnEndDicing;

    public DicingState CurrentState;

        

    public Canvas DiceCanvasComponent;
    public GameObject DiceCanvas;
    public GameObject SystemObj;

    public GameObject DicingPrentUIStaff;

    public GameObject DiceShopButton;

    public GameObject ToturialGameOBject;
    /// <summary>
    /// Seconds of idle Dining without a throw before the tutorial hint reappears;
    /// currentToturialTime counts toward it.
    /// </summary>
    public float ToturialWaitTime = 0;
    float currentToturialTime = 0;

    /// <summary>
    /// Idle seconds in WatchAround, counted after delayToBackToDicingFromWatching, before the state
    /// returns to Dining.
    /// </summary>
    public float WatchAroundTime = 0;
    float currWatchAroundTime = 0;

    public Vector3 OffsetDiceOnHand;

    public DiceTouchPad MyTouchPad;
    public Dice MyDice;
    /// <summary>
    /// Seconds the die must stay nearly still, at a speed under 0.03, before its result is read.
    /// </summary>
    public float MaxWaitTimeToEndDicing = 0.5f;

    /// <summary>
    /// Shoot's force argument is a 0-1 fraction mapped into this range.
    /// </summary>
    public float MinForce, MaxForce;

    public float FirstPosRatio;

    /// <summary>
    /// Axis pair used for the spin while the die is held, picked at random each time it is picked
    /// up.
    /// </summary>
    public enum rd { x, y, z }
    float _waitingTime=0;
    public float HeightDiceSpawn;
    /// <summary>
    /// Fallback face sprites used when the active theme has none or too few.
    /// </summary>
    public DiceTheme DefultDiceTheme;
    /// <summary>
    /// Remembers whether the shop button was offered this turn, so Dining can restore it after
    /// looking around.
    /// </summary>
    bool shopAcitvat;
    DiceTheme _activeDiceTheme;
    public MeshRenderer DiceMeshRenderer;
    public GameObject DiceShopTutorialObject;
    public rd CurrentPivot;
    public bool OnHand = false;
    /// <summary>
    /// True from a throw until the die is picked up again or Active resets it; while true, the
    /// tutorial timer does not run.
    /// </summary>
    bool _shooted;
    public GameObject EyePageUI, DicePageUI;

    /// <summary>
    /// CurrentExpireTime counts up toward ExpireTime while WithExpireTime is true.
    /// </summary>
    public float CurrentExpireTime;
    public bool WithExpireTime = false;
    public GameObject ExpireTimerObject;
    public Text ExpireText;
    public Image ExpireImage;
    public Image DiceImageFilledImage;
    public float ExpireTime = 10;
    public Animator ExpireAnimator;
    static DiceController _refrence = null;

    Transform _cameraTarget;

    public static DiceController Instance
    {
        get { return _refrence; }
    }
    void Start()
    {
        InputManager.InputCamerasArr = Cameras;
        InputManager.SetActiveUIGroups(UiGroups.General);
    }

    bool _dicing;
    void Awake()
    {
        _refrence = this;
        SystemObj.SetActive(false);
    }

    /// <summary>
    /// number is 1-based. The method returns the active theme's sprite when that theme has enough
    /// sides, otherwise the default theme's, otherwise null; for example, number 6 with a
    /// four-sprite theme falls back to the default.
    /// </summary>
    public Sprite GetDiceSideSprite(int number)
    {
        if (_activeDiceTheme != null && _activeDiceTheme.Sides != null && number - 1 < _activeDiceTheme.Sides.Length)
            return _activeDiceTheme.Sides[number - 1];
        if (number - 1 < DefultDiceTheme.Sides.Length)
            return DefultDiceTheme.Sides[number - 1];
        return null;
    }

    /// <summary>
    /// Saved through PlayerData as 1 once shown; the setter ignores the assigned value and always
    /// stores 1.
    /// </summary>
    bool toturialShowed
    {
        get
        {
            return PlayerData.GetInt("DiceToturialShowd", 0) == 1;
        }
        set
        {
            PlayerData.SetInt("DiceToturialShowd", 1);
        }
    }

    bool _watchAroundTouched = false;

    /// <summary>
    /// The first call while the die is not held starts a pickup: it shows the die, picks a spin
    /// axis and hides the tutorial. Each call zeroes the velocity and moves the die to the finger
    /// plus OffsetDiceOnHand, at twice HeightDiceSpawn.
    /// </summary>
    public void DiceOnFinger(Vector3 pos)
    {

        if (OnHand == false)
        {
            OnHand = true;
            MyDice.MyGameObject.SetActive(true);
            CurrentPivot = (rd)UnityEngine.Random.Range(0, 3);
            this.ToturialGameOBject.SetActive(false);
            this.currentToturialTime = 0;
            this._shooted = false;
        }
        MyDice.MyRigidbody.velocity = Vector3.zero;
        MyDice.MyTransform.position = new Vector3(pos.x + OffsetDiceOnHand.x, HeightDiceSpawn * 2, pos.z + OffsetDiceOnHand.z);
    }

    public void DiceOnHandCancel()
    {
        this._shooted = false;
        ToturialGameOBject.SetActive(true);
        OnHand = false;
        MyDice.MyGameObject.SetActive(false);
    }

    /// <summary>
    /// direction sets only the throw heading, since it is normalised, and screen x,y map to world
    /// x,z. force is a 0-1 fraction; with MinForce 100 and MaxForce 500, force 0.25 gives 200.
    /// </summary>
    public void Shoot(Vector2 direction, float force)
    {
        this.DiceShopButton.SetActive(false);
        // Throwing cancels the countdown, so expiry cannot also report a result.
        WithExpireTime = false;
        ExpireTimerObject.SetActive(false);
        this.EyePageUI.SetActive(false);
        OnHand = false;
        this._shooted = true;
        Vector2 d = direction;
        d.Normalize();

        Vector3 rig = new Vector3(direction.y, 0, direction.x);

        float nf = force;

        
        nf = Mathf.Lerp(MinForce, MaxForce, force);

        MyDice.MyRigidbody.AddForce(new Vector3(d.x, 0, d.y) * nf);

        // A fixed torque gives every throw the same spin impulse.
        MyDice.MyRigidbody.AddTorque(10, 10, 10);
        _waitingTime = 0;
        // Starts the rest detection in Update.
        _dicing = true;
    }

    /// <summary>
    /// The die counts as flat when at least two rounded Euler angles are multiples of 90, and the
    /// method then returns false. For (0, 37, 90) the count is two, so it returns false; for (45,
    /// 0, 30) the count is one, so it returns true.
    /// </summary>
    bool IsMirror(Vector3 eulerAngle)
    {
        int count = 0;
        if (Mathf.RoundToInt(eulerAngle.x) % 90 == 0)
        {
            count++;
        }
        if (Mathf.RoundToInt(eulerAngle.y) % 90 == 0)
        {
            count++;
        }
        if (Mathf.RoundToInt(eulerAngle.z) % 90 == 0)
        {
            count++;
        }
        if (count >= 2)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Raises OnEndDicing directly with the given number, without a physical roll.
    /// </summary>
    public void SendResult(int number)
    {
        if (OnEndDicing != null)
            OnEndDicing(number);
    }



    /// <summary>
    /// Full setup: a countdown and a one-time shop offer when exprireTime is positive, the one-time
    /// tutorial, the Dining state, the face numbers, and every material slot set to the theme's
    /// material.
    /// </summary>
    public void Active(DiceTheme theme,float exprireTime, params int[] numbers)
    {
        if (CoreManager.Instance.PlayerMustHaveSixLicence)
        {
            DiceShopTutorialObject.SetActive(true);
        }
        else {
            DiceShopTutorialObject.SetActive(false);
        }
        if (exprireTime > 0)
        {
            ExpireTime = exprireTime;
            CurrentExpireTime = 0;
            WithExpireTime = true;
            ExpireTimerObject.SetActive(true);

            // CanShopDice is used up here, so the shop button is offered for at most one turn per
            // grant.
            if (CoreManager.Instance.CanShopDice)
            {
                shopAcitvat = true;
                CoreManager.Instance.CanShopDice = false;
                DiceShopButton.SetActive(true);
            }
            else
            {
                shopAcitvat = false;
                DiceShopButton.SetActive(false);
            }
        }
        else
        {
            shopAcitvat = false;
            DiceShopButton.SetActive(false);
            WithExpireTime = false;
            ExpireTimerObject.SetActive(false);
        }
        if(this.toturialShowed == false)
        { 
            this.toturialShowed = true;
            this.ToturialGameOBject.SetActive(true);
        }

        this.ChangeStateDicing(DicingState.Dining);
        this._shooted = false;
        this.currentToturialTime = 0;
        OnHand = false;
        CanDicing = false;
        this._activeDiceTheme = theme;
        SystemObj.SetActive(true);

        MyDice.MyGameObject.SetActive(false);
        MyTouchPad.Init();
        // With no numbers, the die gets the standard 1-6 faces.
        if (numbers.Length == 0)
        {
            MyDice.SetSides(1, 2, 3, 4, 5, 6);
        }
        else
        {
            MyDice.SetSides(numbers);
        }
        // Renderer.materials returns a copy of the array, so the array is edited and then assigned
        // back.
        Material[] mats = DiceMeshRenderer.materials;
        for (int i = 0; i < mats.Length; i++)
        {
            mats[i] = this._activeDiceTheme.Material;
        }
        DiceMeshRenderer.materials = mats;
        DiceCanvas.SetActive(true);
        
        // The delayed call keeps input off for 0.7 seconds after activation.
        Invoke("activeTouchPad", 0.7f);
    }

    /// <summary>
    /// Shorter setup without a theme. It uses a new empty DiceTheme, so face sprites come from
    /// DefultDiceTheme, and it leaves the state, the tutorial and the shop-tutorial object
    /// untouched.
    /// </summary>
    public void Active(float exprireTime,params int[] numbers)
    {
        if (exprireTime > 0)
        {
            ExpireTime = exprireTime;
            CurrentExpireTime = 0;
            WithExpireTime = true;
            ExpireTimerObject.SetActive(true);

            if (CoreManager.Instance.CanShopDice)
            {
                shopAcitvat = true;
                CoreManager.Instance.CanShopDice = false;
                DiceShopButton.SetActive(true);
            }
            else
            {
                shopAcitvat = false;
                DiceShopButton.SetActive(false);
            }
        }
        else
        {
            shopAcitvat = false;
            DiceShopButton.SetActive(false);
            WithExpireTime = false;
            ExpireTimerObject.SetActive(false);
        }
        OnHand = false;
        CanDicing = false;
        _activeDiceTheme = new DiceTheme();
        SystemObj.SetActive(true);

        MyDice.MyGameObject.SetActive(false);
        MyTouchPad.Init();
        if (numbers.Length == 0)
        {
            MyDice.SetSides(1, 2, 3, 4, 5, 6);
        }
        else
        {
            MyDice.SetSides(numbers);
        }

        Material[] mats = DiceMeshRenderer.materials;
        mats[0] = _activeDiceTheme.Material;
        DiceMeshRenderer.materials = mats;

        DiceCanvas.SetActive(true);

        Invoke("activeTouchPad", 0.7f);
    }

    void activeTouchPad() {
        CanDicing = true;
    }

    /// <summary>
    /// Hides the dice system and canvas, stops the die and blocks input until the next Active.
    /// </summary>
    public void Deactive()
    {
        SystemObj.SetActive(false);
        MyDice.MyGameObject.SetActive(false);
        MyDice.MyRigidbody.velocity = new Vector3(0f, 0f, 0f);

        DiceCanvas.SetActive(false);
        CanDicing = false;
    }

    void Update()
    {
        // In the last four seconds the Shake trigger is set every frame. On expiry the countdown
        // stops and a random 1-6 result is sent.
        if (WithExpireTime)
        {
            CurrentExpireTime += Time.deltaTime;
            if (ExpireTime - CurrentExpireTime < 4)
            {
                ExpireAnimator.SetTrigger("Shake");
            }
            if (CurrentExpireTime >= ExpireTime)
            {
                WithExpireTime = false;
                ChangeStateDicing(DicingState.Dining);
                if (OnEndDicing != null)
                    OnEndDicing(UnityEngine.Random.Range(1, 7));
            }
            // The displayed seconds are rounded, and the colour fades from green to red by the
            // elapsed fraction; 5 of 10 seconds is halfway.
            ExpireText.text = Mathf.RoundToInt(ExpireTime - CurrentExpireTime).ToString();
            ExpireImage.color = Color.Lerp(Color.green, Color.red, CurrentExpireTime / ExpireTime);



        }

        if (_dicing)
        {
            // The die must stay below 0.03 speed for MaxWaitTimeToEndDicing seconds in a row, and
            // any faster frame resets the wait.
            if (MyDice.MyRigidbody.velocity.magnitude < 0.03f)
            {


                _waitingTime += Time.deltaTime;
                if (_waitingTime >= MaxWaitTimeToEndDicing)
                {
                    _dicing = false;

                    // The theme is reset after each roll, so later face sprites fall back to the
                    // default set until Active sets a theme again.
                    this._activeDiceTheme = new DiceTheme();

                    if (!IsMirror(MyDice.MyTransform.localEulerAngles))
                    {
                        if (OnEndDicing != null)
                            OnEndDicing(MyDice.GetTopSide().MyNumber);
                    }
                    else
                    {
                        if (OnEndDicing != null)
                            OnEndDicing(-1);
                    }
                }
            }
            else
            {
                _waitingTime = 0;
            }
        }
        // While held, the die spins 2 degrees per frame around the chosen axis pair, so the spin
        // speed depends on the frame rate.
        if (OnHand)
        {
            switch (CurrentPivot)
            {
                case rd.x:
                    MyDice.MyTransform.Rotate(2, 2, 0);
                    break;
                case rd.y:
                    MyDice.MyTransform.Rotate(0, 2, 2);
                    break;
                case rd.z:
                    MyDice.MyTransform.Rotate(2, 0, 2);
                    break;
            }
        }
        else if (this.ToturialGameOBject.activeSelf == false && this._shooted == false && this.CurrentState == DicingState.Dining)
        {
            this.currentToturialTime +=Time.deltaTime;
            if (this.currentToturialTime >= this.ToturialWaitTime)
                this.ToturialGameOBject.SetActive(true);
        }

        // Looking around returns to Dining once untouched for WatchAroundTime plus the delay.
        if (this.CurrentState == DicingState.WatchAround && _watchAroundTouched == false)
        {
            currWatchAroundTime += Time.deltaTime;
            if (currWatchAroundTime >= WatchAroundTime + delayToBackToDicingFromWatching)
            {
                ChangeStateDicing(DicingState.Dining);
            }
            SetFildDiceImage();
        }
    }

    public void OnClickBuyDice()
    {
        CoreManager.Instance.GoToDiceShop();
    }
    /// <summary>
    /// The fill stays at 0 during the delay, then rises to 1; with a delay of 3 and WatchAroundTime
    /// 5, it is empty until 3 s and full at 8 s, when Dining resumes.
    /// </summary>
    void SetFildDiceImage()
    {
        float fill = (currWatchAroundTime - delayToBackToDicingFromWatching) / WatchAroundTime;
        DiceImageFilledImage.fillAmount = Mathf.Max(fill, 0);
    }

    /// <summary>
    /// Dining restores the last camera target, the dice UI and the saved shop button. WatchAround
    /// drops any held die, frees the camera, and hides the main UI canvas and the shop button.
    /// </summary>
    public void ChangeStateDicing(DicingState state)
    {
        this.CurrentState = state;
        switch (state)
        {
            case DicingState.Dining:
                this.currentToturialTime = 0;
                CoreManager.Instance.MyCameraSystem.SetLastTarget();
                EyePageUI.SetActive(true);
                DicePageUI.SetActive(false);
                CoreManager.Instance.ShowUiCanvas();
                DicingPrentUIStaff.SetActive(true);
                this.ToturialGameOBject.SetActive(false);
                this.DiceShopButton.SetActive(shopAcitvat);
                break;
            case DicingState.WatchAround:
                this.currentToturialTime = 0;
                this.currWatchAroundTime = 0;
                this.DiceOnHandCancel();
                CoreManager.Instance.MyCameraSystem.SetFree();
                EyePageUI.SetActive(false);
                DicePageUI.SetActive(true);
                CoreManager.Instance.HideUiCanvas();
                DicingPrentUIStaff.SetActive(false);
                this.DiceShopButton.SetActive(false);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// A touch restarts the idle timer and sets the delay to 1 second, shorter than the 3 seconds
    /// used when entering by button.
    /// </summary>
    public void WatchAround_StartTouching()
    {
        _watchAroundTouched = true;
        currWatchAroundTime = 0;
        this.delayToBackToDicingFromWatching = 1;
        SetFildDiceImage();
    }
    public void WatchAround_EndTouching()
    {
        _watchAroundTouched = false;
    }

    /// <summary>
    /// Extra seconds before the WatchAround idle fill starts: 3 when entered by button, 1 after a
    /// touch.
    /// </summary>
    int delayToBackToDicingFromWatching = 1;
    /// <summary>
    /// A button argument of 0 enters WatchAround with a 3-second delay; any other value returns to
    /// Dining.
    /// </summary>
    public void ChangeStateDicingWithButton(int n)
    {
        Debug.Log(n);
        if (n == 0)
        {
            this.delayToBackToDicingFromWatching = 3;
            ChangeStateDicing(DicingState.WatchAround);
        }
        else
        {
            ChangeStateDicing(DicingState.Dining);
        }
    }
}
