/*
 * The builders of the game's scenes: each makes the scene's root components, fills them by the rule
 * and sets only what the rule can't know (sizes the code indexes, particular objects, abstract
 * members, pools, the board, product ids, the games list, which pages start hidden or nested).
 */
using System;
using System.Collections.Generic;
using System.IO;
using SytaVel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builders run inside Build.Scene, so every Root stays inactive until the builder returns, and
/// Build.Scene calls Fill once more afterwards: anything added after a builder's own Fill() (the
/// colliders, animators and DeactiveMe in GamePlay, for instance) is still filled before the roots
/// wake.
/// </summary>
public static class SceneBuilders
{
    /// <summary>
    /// The product id of unlimited offline games, set in the main menu and sold by billing.
    /// </summary>
    public const string OfflineKey = "offline_unlimited";

    /// <summary>
    /// Each name maps to a lambda that wraps its builder in Build.Scene, so Root, Holder and the
    /// made list are fresh for that build.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("Loader", () => Build.Scene(Loader));
        Host.RegisterScene("MainMenu", () => Build.Scene(MainMenu));
        Host.RegisterScene("SetUserNames", () => Build.Scene(SetUserNames));
        Host.RegisterScene("SelectCharacter", () => Build.Scene(SelectCharacter));
        Host.RegisterScene("SelectLevel", () => Build.Scene(SelectLevel));
        Host.RegisterScene("MatchMakingRoom", () => Build.Scene(MatchMakingRoom));
        Host.RegisterScene("GamePlay", () => Build.Scene(GamePlay));
        Host.RegisterScene("AdScene", () => Build.Scene(AdScene));
        Host.RegisterScene("Sections", () => Build.Scene(SectionMenu.Build));
        // Every environment's scene name gets the same Board builder; the lambda doesn't use env,
        // so all boards come out identical.
        foreach (var env in EnvironmentDB.Instance.Envs)
            Host.RegisterScene(env.SceneName, () => Build.Scene(Board));
        Host.RegisterScene("OnlineUI", () => Build.Scene(() => GameUI(false)));
        Host.RegisterScene("OfflineUI", () => Build.Scene(() => GameUI(true)));
    }

    #region Helpers

    /// <summary>
    /// The child is named after T unless a name is given; Add records the new component (and any
    /// RequireComponent brings) in Build's made list, so the next Fill covers it.
    /// </summary>
    static T Part<T>(UnityEngine.Object parent, string name = null) where T : Component
    {
        return Add<T>(Child(parent, name ?? typeof(T).Name));
    }

    /// <summary>
    /// Names carry a 1-based suffix: Parts&lt;MatchMakingPlayerCart&gt;(page, "Card", 4) makes
    /// Card1 to Card4.
    /// </summary>
    static T[] Parts<T>(UnityEngine.Object parent, string name, int count) where T : Component
    {
        var a = new T[count];
        for (int i = 0; i < count; i++)
            a[i] = Part<T>(parent, name + (i + 1));
        return a;
    }

    /// <summary>
    /// MyScene is set before Fill, and Fill only fills null fields, so the value stays.
    /// </summary>
    static void Controller(Scenes scene)
    {
        Root<SceneController>().MyScene = scene;
    }

    /// <summary>
    /// prefab, count and loopCountLimit are looked up on P's immediate base type, so P must derive
    /// directly from the class that declares them. The pool holds the prefab's GameObject, and the
    /// loop limit is one over the count: 45 chests give 46.
    /// </summary>
    static P Pool<P>(Component owner, Component prefab, int count) where P : Component
    {
        var p = Part<P>(owner);
        var t = typeof(P).BaseType;
        t.GetField("prefab").SetValue(p, prefab.gameObject);
        t.GetField("count").SetValue(p, count);
        t.GetField("loopCountLimit").SetValue(p, count + 1);
        return p;
    }

    /// <summary>
    /// Bare sprites named with a 1-based suffix: Sprites("Emoji", 6) gives Emoji1 to Emoji6.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        var a = new Sprite[count];
        for (int i = 0; i < count; i++)
            a[i] = new Sprite { name = name + (i + 1) };
        return a;
    }

    #endregion

    #region Menus

    /// <summary>
    /// The start: everything under the Loader object, which keeps itself across scenes.
    /// </summary>
    static void Loader()
    {
        var loader = Root<Loader>();
        // Moving the Holder under the loader keeps it in Build's holders set, so everything made
        // with Prefab here still counts as an asset; the Holder stays inactive itself, so
        // activating the loader doesn't wake the prefabs.
        Holder.transform.SetParent(loader.transform, false);
        Part<MainManager>(loader);
        Part<UserManager>(loader);
        Part<Settings>(loader);
        Part<AdadPlugin>(loader);
        var coins = Part<CoinSystem>(loader);
        Part<LevelManager>(loader);
        var dialogue = Part<SubDialogueSystem>(loader);
        var billing = Part<InAppPurchases>(loader);
        var ads = Part<InterestialAdManager>(loader);
        Part<ForceVideoAd>(loader);
        // The Tapsell helper sits on a child of the ad manager, and the array is set before Fill,
        // so the rule leaves it as given.
        var tapsell = Part<TapsellHelper>(ads);
        tapsell.systemName = "Tapsell";
        tapsell.tapsellKey = "player";
        ads.adSystems = new InterestialAdSystemBase[] { tapsell };
        var sytavel = Part<SytaVelProduct>(loader);
        // Prefab fills the component at once, so its members (canvasTransform, downloadTexts,
        // downloadButtons) exist before the lines below use them.
        var other = Prefab<OtherGamesSceneController>();
        sytavel.prefab = other.gameObject;
        sytavel.fileUrl = "file://" + Path.Combine(AppContext.BaseDirectory, "games", "list.txt");
        sytavel.bundleID = "com.sytavel.mpo";
        sytavel.isDebugEnabled = true;
        // Everything below reads members the rule creates (MenuAudio, ErrorText, the store
        // objects), so it must come after this Fill.
        Fill();

        loader.CafeBazarURl = "bazaar://details?id=com.sytavel.mpo";
        loader.MenuAudio.volume = 0;
        // The rule gives a made AudioClip a length of 1; the menu music gets 600 instead.
        loader.MenuAudio.clip.length = 600;
        // Nesting the text under its page hides it with the page, and show lists it under the
        // page's path.
        Into(loader.ErrorText, loader.ErroPage);
        // Each caption is a Text child named Caption that holds its object's name, so show reports
        // the page while it is active.
        Caption(loader.ConnectionPage, loader.ForceUpdateGameObject);
        Into(coins.MyCoinStore, coins.StoreGameObject);
        Off(coins.StoreGameObject);
        Caption(dialogue.OkButtonObject, dialogue.YesNoButtonsObject);
        other.canvasTransform.sizeDelta = new Vector2(1280, 720);
        // Index 0 exists because the rule makes an array of UnityEngine.Object elements with
        // exactly one element.
        Into(other.downloadTexts[0], other.downloadButtons[0]);

        // Product ids go in this order: every coin pack, then every cash character, then the
        // offline key; three packs and two cash characters give six items.
        var ids = new List<InAppPurchases.Item>();
        foreach (var c in CoinDB.Instance.Coins)
            ids.Add(new InAppPurchases.Item { id = c.CafeBazaarKey });
        foreach (var c in CharacterDB.Instance.Characters)
            if (c.Cash)
                ids.Add(new InAppPurchases.Item { id = c.CafeBazaarKey });
        ids.Add(new InAppPurchases.Item { id = OfflineKey });
        billing.items = ids.ToArray();
    }

    static void MainMenu()
    {
        var menu = Root<MainMenuBase>();
        // MyAnimator is an Animator, so the rule adds it on the menu's own object;
        // MainMenuAnimatorBase sits on that same object, which is where Events.Hook looks for the
        // target of the Hide end event.
        Add<MainMenuAnimatorBase>(menu.gameObject);
        Controller(Scenes.MainMenu);
        Fill();

        menu.Price = 5000;
        menu.OfflineBuyBazaarKey = OfflineKey;
        // This line and the next make a chain: the count text sits in the count object, which sits
        // in the offline-mode page.
        Into(menu.OfflineGameCountText, menu.PlayOfflineBoardCount);
        Into(menu.PlayOfflineBoardCount, menu.OfflineMode);
        Into(menu.PriceText, menu.PageOfflineLimit);
        Into(menu.PageLimitNotText, menu.PageOfflineLimit);
        Into(menu.PageLimitAlertText, menu.PageOfflineLimit);
        var settings = menu.MySettings;
        foreach (var s in new[] { settings.SfxSlider, settings.MusicSlider, settings.DialogSlider })
        {
            // All three sliders get the range -40 to 0.
            s.minValue = -40;
            s.maxValue = 0;
        }
        settings.Credits.startY = -300;
        settings.Credits.endY = 300;
        settings.Credits.speed = 100;
        Caption(menu.OnlineMode, menu.OfflineMode, menu.PageLimitNotText, menu.PageLimitAlertText, menu.UsernameWindow, settings, settings.Credits);
        // Captions are added before the objects go inactive, so they show up when the code
        // activates these windows.
        Off(menu.UsernameWindow, menu.PageOfflineLimit, settings, settings.Credits);
    }

    /// <summary>
    /// There is no explicit Fill: Build.Scene fills after the builder, and the name controller is
    /// on the animator's object, where the Hide event looks for it.
    /// </summary>
    static void SetUserNames()
    {
        var names = Root<ChangeNameScene>();
        Add<SetNameUi_AniamtorController>(names.gameObject);
        Controller(Scenes.SetUserNames);
    }

    static void SelectCharacter()
    {
        var select = Root<UI_Menu_SelectCharacter>();
        Controller(Scenes.SelectCharacter);
        select.IconesPrefab = Prefab<UI_Menu_SelectCharacter_IconesPrefab>();
        // The pool holds two icons per character plus two: 8 characters give 18.
        select.Pool = Pool<IconAvatarPool>(select, select.IconesPrefab, CharacterDB.Instance.Characters.Length * 2 + 2);
        Fill();

        select.avatarsDistance = 270;
        List(select.MyScroll, select.ContentRect, select.OnTouch, select.OnDeTouch);
        // orthographicSize is half the view's height, so the view spans 720 units, matching the
        // 1280 by 720 canvases set elsewhere.
        select.MyCam.orthographicSize = 360;
        // A z of -10 places the camera in front of the UI, which sits at z 0.
        select.MyCam.transform.localPosition = new Vector3(0, 0, -10);
        Into(select.CharacterPriceText, select.CharacterPriceObj);
        Into(select.OfflinePlayerUsernameText, select.OfflinPlaeyrUsername);
        Caption(select.CoinObject, select.TomanObject);
    }

    static void SelectLevel()
    {
        var select = Root<UI_Menu_SelectLevel>();
        Controller(Scenes.SelectLevel);
        // The button prefab is filled by Prefab, so its rects and texts can be arranged before the
        // pool copies it.
        var button = Prefab<Ui_Menu_SelectLevel_Button>();
        button.NextPivotRect.localPosition = new Vector3(300, 0, 0);
        Into(button.EntryCoinText, button.OnlineCoin);
        Into(button.RewardCoinText, button.OnlineReward);
        Into(button.OfflineEntryCoin, button.OfflineCoin);
        // The button pool has one button per environment plus two.
        select.LevelButtonPool = Pool<SelectLevelButtonPool>(select, button, EnvironmentDB.Instance.Envs.Length + 2);
        Fill();

        select.CanvasRect.sizeDelta = new Vector2(1280, 720);
        // The page has no scroll member, so a ScrollRect child named Scroll is made for it; the
        // lambda drops the event data because OnDetouch takes none.
        List(Part<ScrollRect>(select, "Scroll"), select.ContentRect, select.OnTouch, (data) => select.OnDetouch());
    }

    /// <summary>
    /// A list across the middle of the screen: its ScrollRect moves the content, and its event trigger
    /// calls the page on pointer down and up.
    /// </summary>
    static void List(ScrollRect scroll, RectTransform content, Action down, Action<BaseEventData> up)
    {
        // The list is 1280 by 300; ListTrigger calls down on a drag that begins inside this rect,
        // and up when that drag ends.
        scroll.content = content;
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(1280, 300);
        // Add returns the ListTrigger already on the object if one exists, so the latest call's
        // callbacks replace the earlier ones.
        var trigger = Add<ListTrigger>(scroll.gameObject);
        trigger.Down = down;
        trigger.Up = up;
    }

    static void MatchMakingRoom()
    {
        var page = Root<MatchMakePage>();
        Controller(Scenes.MatchMakingRoom);
        // The four cards are set before Fill, so the rule doesn't replace them.
        page.PlayerCarts = Parts<MatchMakingPlayerCart>(page, "Card", 4);
        Fill();

        Into(page.PleaseWaitText, page.PleaseWaitObject);
        Caption(page.ConnectionPage, page.BackButtonObject);
        // EarthObject exists only after the Fill above.
        var earth = Add<LightsEarth>(page.EarthObject);
        earth.lights = Parts<EarthLight>(earth, "Light", 4);
        earth.my = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            earth.my[i] = earth.lights[i].gameObject;
            // The steps are about a quarter turn apart, with z offset by half a radian: light 0
            // goes to (5, 0, 2.40) and light 1 to about (0, 0, 4.39).
            earth.my[i].transform.localPosition = new Vector3((float)Math.Cos(i * 1.57f), 0, (float)Math.Sin(i * 1.57f + 0.5f)) * 5;
        }
    }

    static void AdScene()
    {
        Root<AdScene>();
        Controller(Scenes.AdScene);
    }

    #endregion

    #region Game

    static void GamePlay()
    {
        var core = Root<CoreManager>();
        var dice = Root<DiceController>();
        Root<InputManager>();
        var cameras = Root<CameraSystem>();
        var back = Root<BackgroundElement>();
        var control = Root<CamControlTest>();
        var tool = Root<DiceCameraController>();
        Controller(Scenes.GamePlay);

        var chest = Prefab<Chest>();
        chest.smokeActiveTime = chest.DeactiveLightTime = 0.5f;
        // Pools are made before Fill and their prefabs are already filled, so the Fill below only
        // completes the pools themselves.
        core.MyChestPool = Pool<ChestPool>(core, chest, 45);
        core.ItemBoxCloudPool = Pool<ItemBoxCloudPool>(core, Prefab<ItemBoxCoud>(), 5);
        var bullet = Prefab<Bullet>();
        bullet.speed = 20;
        bullet.rotationSpeed = 5;
        bullet.maxRotationSpeed = 20;
        core.BulletPool = Pool<BulletPool>(core, bullet, 5);
        var dog = Prefab<Dog>();
        dog.RatioSpeed = 10;
        dog.DogDistance = 3;
        // Both the default and current run speeds start at 20.
        dog.RunDefualtSpeed = dog.RunSpeed = 20;
        core.DogPool = Pool<DogPool>(core, dog, 5);
        core.MotorPool = Pool<MotorPool>(core, Prefab<Motor>(), 5);
        core.MyTeleportPool = Pool<PlayerTeleportPool>(core, Prefab<PlayerITemTeleport>(), 5);
        core.PlayerLightItemPool = Pool<PlayerLightItemPool>(core, Prefab<PlayerItemLight>(), 5);
        core.EmojiSprites = Sprites("Emoji", 6);

        // the dice system: a die with a side on each face and the pad it is thrown on, seen from above
        dice.SystemObj = Child(dice, "SystemObj");
        dice.DiceCanvas = Child(dice, "DiceCanvas");
        dice.DicePageUI = Child(dice.DiceCanvas, "DicePageUI");
        var eye = Part<Camera>(dice, "DiceCamera");
        // The dice camera sits 20 units up, turned 90 degrees about x so it looks straight down.
        eye.transform.localPosition = new Vector3(0, 20, 0);
        eye.transform.localRotation = Quaternion.Euler(90, 0, 0);
        dice.Cameras = new[] { eye };
        dice.MyDice = Part<Dice>(dice.SystemObj, "Dice");
        dice.MyDice.MySides = Parts<DiceSide>(dice.MyDice, "Side", 6);
        var faces = new[] { Vector3.up, Vector3.right, Vector3.forward };
        // Side i and side i+3 sit on opposite faces: i=0 is at up*0.5 and i=3 at up*-0.5, so the
        // six sides cover the faces of a unit cube.
        for (int i = 0; i < 6; i++)
            dice.MyDice.MySides[i].transform.localPosition = faces[i % 3] * (i < 3 ? 0.5f : -0.5f);
        dice.MyTouchPad = Part<DiceTouchPad>(dice.SystemObj, "TouchPad");
        dice.MyTouchPad.minDistance = 1;
        // The pad's collider is 30 by 1 by 20.
        Add<BoxCollider>(dice.MyTouchPad.gameObject).size = new Vector3(30, 1, 20);
        Add<UiObject>(dice.MyTouchPad.gameObject);
        dice.MinForce = 10;
        dice.MaxForce = 40;
        dice.HeightDiceSpawn = 1;
        dice.ToturialWaitTime = 3;
        dice.WatchAroundTime = 5;
        tool.MyCamera = eye;
        tool.HeightColiders = 4;

        // the board's camera and its drag pad, shown while watching around
        cameras.MinZoom = 3;
        cameras.MaxZoom = 8;
        cameras.transform.position = new Vector3(9, 5, 0);
        // The camera area spans x from -12 to 32 and y from -5 to 35, around a board whose cells
        // run x 0 to 18 and y 0 to 27.
        back.CameraArea = new Rect(-12, -5, 44, 40);
        // The pad sits under DicePageUI, so it is hidden whenever that page is.
        control.MyTouchPad = Part<TouchPad>(dice.DicePageUI);
        control.CamTransform = cameras.transform;
        control.ratio = 72;

        foreach (var c in CharacterDB.Instance.Characters)
            if (c.GamePrefab.GetComponent<PlayerMovement>() == null)
            {
                // Asset registers the prefab's parent as a holder, so the character prefab counts
                // as an asset; PlayerMovement is added only when missing, so a second GamePlay
                // build adds no duplicate.
                Asset(c.GamePrefab);
                Add<PlayerMovement>(c.GamePrefab);
            }
        Fill();

        // DefultDiceTheme was created by the Fill above; its six sides get DiceSide1 to DiceSide6.
        dice.DefultDiceTheme.Sides = Sprites("DiceSide", 6);
        // the tray as the saved scene holds it: a floor and four walls around the dice camera's view, the
        // west and east walls turned to run along z
        tool.WestT.localRotation = tool.EastT.localRotation = Quaternion.Euler(0, 90, 0);
        tool.SetCol();
        // The walls get their colliders only after SetCol has run.
        foreach (var wall in new[] { tool.NorthT, tool.SouthT, tool.WestT, tool.EastT })
            Add<BoxCollider>(wall.gameObject);
        Into(dice.ExpireText, dice.ExpireTimerObject);
        foreach (var page in new[] { dice.EyePageUI, dice.DicingPrentUIStaff, dice.DiceShopButton, dice.ToturialGameOBject, dice.DiceShopTutorialObject, dice.ExpireTimerObject })
            Into(page, dice.DiceCanvas);
        // DiceCanvas and DicePageUI go inactive after the pages are nested in the canvas, so all
        // of them start hidden.
        Off(dice.DiceCanvas, dice.DicePageUI);
        Caption(dice.ToturialGameOBject, dice.DiceShopButton, dice.EyePageUI, dice.DicePageUI, dice.DiceShopTutorialObject);
        cameras.MyCamera.transform.localPosition = new Vector3(0, 0, -10);
        // The zoom slider's range comes from the camera limits, 3 to 8, and it starts at the
        // camera's current size.
        control.MyZoomSlider.minValue = cameras.MinZoom;
        control.MyZoomSlider.maxValue = cameras.MaxZoom;
        control.MyZoomSlider.value = cameras.MyCamera.orthographicSize;
        foreach (var c in CharacterDB.Instance.Characters)
        {
            var p = c.GamePrefab.GetComponent<PlayerSettings>();
            // The balloon's MeshRenderer marks a character prefab that an earlier build already
            // prepared, so the animators and DeactiveMe aren't added twice.
            if (p.BadkonakObject.GetComponent<MeshRenderer>() != null)
                continue;
            Add<MeshRenderer>(p.BadkonakObject);
            // These animators match the Events table: an IceAnimator or CageAnimator Hide end
            // event calls Deactive on the DeactiveMe that sits beside the animator.
            p.IceAnimator = Add<Animator>(p.Ice);
            p.CageAnimator = Add<Animator>(p.Cage);
            Add<DeactiveMe>(p.Ice).MyGameObject = p.Ice;
            Add<DeactiveMe>(p.Cage).MyGameObject = p.Cage;
            Caption(p.Ice, p.Cage, p.Trap, p.BadkonakObject, p.Ghoti, p.Tofang, p.ElecticityParticle, p.GunMuzzle, p.MyPlungerDetonator.PlungerDetonatorGameObject);
            Off(p.Ice, p.Cage, p.Trap, p.ElecticityParticle, p.GunMuzzle, p.MyPlungerDetonator.PlungerDetonatorGameObject);
        }
    }

    /// <summary>
    /// A board: 10 floors of 10 cells, even floors running right and odd floors left, each floor's
    /// DownPos before its first cell and UpPos after its last, by the stairs.
    /// </summary>
    static void Board()
    {
        const float width = 2, height = 3;
        var env = Root<Environment>();
        env.Floors = new Environment.Floor[10];
        for (int f = 0; f < 10; f++)
        {
            var floor = Child(env, "Floor " + (f + 1)).transform;
            floor.localPosition = new Vector3(0, f * height, 0);
            // Even floors run from x 0 rightwards, odd ones from x 18 leftwards. On floor 1, cells
            // 11 to 20 run from x 18 down to 0, DownPos is at 20 and UpPos at -2; on floor 0,
            // DownPos is at -2 and UpPos at 20.
            float dir = f % 2 == 0 ? 1 : -1, first = f % 2 == 0 ? 0 : 9 * width;
            var cells = new Cell[10];
            for (int j = 0; j < 10; j++)
            {
                cells[j] = Part<Cell>(floor, "Cell " + (f * 10 + j + 1));
                cells[j].Number = f * 10 + j + 1;
                // Only cell 100, the last cell of floor 10, is the end.
                cells[j].IsEnd = cells[j].Number == 100;
                cells[j].transform.localPosition = new Vector3(first + dir * j * width, 0, 0);
                // Each call to Offsets returns a new array, so no two cells share one.
                cells[j].Offset = new CellBase.OffsetClass { poses = Offsets() };
            }
            var down = Child(floor, "DownPos").transform;
            down.localPosition = new Vector3(first - dir * width, 0, 0);
            var up = Child(floor, "UpPos").transform;
            up.localPosition = new Vector3(first + dir * 10 * width, 0, 0);
            env.Floors[f] = new Environment.Floor { Cells = cells, DownPos = down, UpPos = up };
        }
        env.DefaultOffset = new CellBase.OffsetClass { poses = Offsets() };
        env.OffsetOfMakeChest = new Vector3(0, 0.5f, 0);
        var number = Child(Holder, "GraphicNumber");
        // The TextMesh goes on a child named TextMesh, not on the GraphicNumber object itself,
        // which is what the prefab field holds.
        Part<TextMesh>(number);
        env.GraphicNumberPrefab = number;
        env.NumbersPrefabFont = Prefab<SpriteRenderer>().gameObject;
        // Ten digit sprites, with index 0 named Digit1.
        env.NumbersFont = new CellNumber.NumberClass { sprites = Sprites("Digit", 10) };
        env.distanceNumbers = 0.3f;
    }

    static Vector3[] Offsets()
    {
        // The four slots are two side by side at z 0 and two more one unit nearer, at z -1.
        return new[] { new Vector3(-0.5f, 0, 0), new Vector3(0.5f, 0, 0), new Vector3(-0.5f, 0, -1), new Vector3(0.5f, 0, -1) };
    }

    /// <summary>
    /// The gameplay windows, with the offline player banner and ranks in OfflineUI.
    /// </summary>
    static void GameUI(bool offline)
    {
        var ui = Root<OnlineGamePlayUIManager>();
        if (offline)
        {
            Root<UI_GamePlay_Offline_Username>();
            var over = Root<UI_GamePlay_OfflineGameOver>();
            // The game-over page is a child that starts inactive, holding four ranks, each with a
            // Text named Name.
            over.MyGameObject = Child(over, "Page");
            Off(over.MyGameObject);
            over.Ranks = new GameObject[4];
            over.Names = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                over.Ranks[i] = Child(over.MyGameObject, "Rank" + (i + 1));
                over.Names[i] = Part<Text>(over.Ranks[i].transform, "Name");
            }
        }
        ui.DiceShopWindow = Part<UI_DiceShopWindow>(ui, "DiceShopWindow");
        ui.DiceShopWindow2 = Part<UI_DiceShopWindow>(ui, "DiceShopWindow2");
        foreach (var shop in new[] { ui.DiceShopWindow, ui.DiceShopWindow2 })
            shop.MyButtons = Parts<UI_DiceShop_DiceButton>(shop, "Dice", DiceDB.Instance.Dices.Length - 1);
        // Build.Scene later puts a Shown on this window's MyGameObject, which the rule sets to the
        // window's own object, so EndShowing runs each time the window is activated after starting
        // off below.
        ui.ShowUserInfoWindow = Part<ShowUserInfoWindow>(ui);
        var info = ui.ShowUserInfoWindow;
        info.DiceGameObject = new GameObject[DiceDB.Instance.MaxDice];
        info.DiceSprites = new Image[DiceDB.Instance.MaxDice];
        for (int i = 0; i < info.DiceGameObject.Length; i++)
        {
            info.DiceSprites[i] = Part<Image>(info, "Dice" + (i + 1));
            info.DiceGameObject[i] = info.DiceSprites[i].gameObject;
        }
        ui.DiceCustom = Part<DiceCustomSelectWindow>(ui, "DiceCustom");
        ui.DiceCustom.Buttons = new GameObject[6];
        for (int i = 0; i < 6; i++)
            ui.DiceCustom.Buttons[i] = Child(ui.DiceCustom, (i + 1).ToString());
        Fill();

        foreach (var shop in new[] { ui.DiceShopWindow, ui.DiceShopWindow2 })
        {
            Into(shop.PlaesWaitText, shop.WaitingGameObject);
            Caption(shop.NotEnoughCoin);
            Off(shop.NotEnoughCoin);
        }
        Caption(ui.DiceCustom.Buttons);
        var over2 = ui.GameOverWindow;
        // The four Farsi ordinals, first to fourth, each go through Farsi.Fix.
        over2.RnkTxt = new[] { Farsi.Fix("اول"), Farsi.Fix("دوم"), Farsi.Fix("سوم"), Farsi.Fix("چهارم") };
        Into(over2.CoinText, over2.RewardObj);
        Caption(over2.CupObject, over2.EndTitleObject);
        Into(ui.PlaesWaitText, ui.UsersPleaseWaitPage);
        Into(ui.ShowDiceResultText, ui.DiceResultGameObject);
        Into(ui.MustHaveNumberText, ui.MustHaveNumberObject);
        Into(ui.WaitingForPlayOtherPlayerText, ui.WaitingForPlayOthersObject);
        Into(ui.DiceSelection.PlayerNameText, ui.DiceSelection.PlayerNameObject);
        // The field name contains "prefab", so the rule made it under the Holder; the captions and
        // Off here apply to the prefab, so every copy starts with these parts hidden.
        var thing = ui.RadarWindow.Prefab;
        Caption(thing.EmojiObj, thing.TickImage, ui.MustHaveSixPage, ui.HandDiceShopToturial, ui.DiceRewardSixGameObject, ui.SixStaffs[0],
            ui.AttackWidnow, ui.EmojiSenderWindow, ui.OptionWindow.PageGameObject);
        // Nearly every window starts inactive, as the scene keeps it until the code shows it;
        // XpPageLevel and ShowUserInfoWindow get their Shown calls when activated.
        Off(thing.EmojiObj, thing.TickImage, ui.DiceCustom, ui.AttackWidnow, ui.DiceSelection, info, ui.DiceShopWindow, ui.DiceShopWindow2,
            ui.EmojiSenderWindow, over2, ui.MyXpPage, ui.MustHaveSixPage, ui.HandDiceShopToturial, ui.UsersPleaseWaitPage,
            ui.DiceResultGameObject, ui.DiceRewardSixGameObject, ui.MustHaveNumberObject, ui.WaitingForPlayOthersObject, ui.SixStaffs[0]);
    }

    #endregion
}
