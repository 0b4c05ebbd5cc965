// Throwing the die (job 12) and special dice (job 13): the pad's swipe, the mirror, the expiry timer,
// watching around with the camera in its bounds, the dice shops and the choice of numbers.
using System.Linq;
using UnityEngine;
using Xunit;

public class DiceTests : BoardTest
{
    /// <summary>
    /// Face numbers of the current die in side order.
    /// </summary>
    static int[] Sides { get { return Dice.MyDice.MySides.Select(s => s.MyNumber).ToArray(); } }

    [Fact]
    public void ASwipeOnThePadThrowsTheDieAndItsTopFaceIsTheResult()
    {
        Offline("Sara", "Reza");
        Assert.True(Until(() => Dice.CanDicing));
        // A press held 0.3 seconds picks the die up; letting go without a swipe drops it and shows
        // the tutorial instead of throwing.
        Run("mouse down 640 200", "wait 0.3");
        Assert.True(Dice.OnHand && Dice.MyDice.MyGameObject.activeSelf);
        Run("mouse up 640 200");
        Assert.False(Dice.OnHand || Dice.MyDice.MyGameObject.activeSelf);
        Assert.True(Dice.ToturialGameOBject.activeSelf);
        // The pointer moves up the screen from y 200 to 500, which throws the die.
        Run("mouse down 640 200", "wait 0.3", "mouse drag 640 300", "mouse up 640 500");
        Assert.True(Until(() => !DiceUp));
        int n = P(0).LastDiceResultNumber;
        Assert.InRange(n, 1, 6);
        Assert.Equal(n, Dice.MyDice.GetTopSide().MyNumber);
        Assert.Equal(n.ToString(), Ui.ShowDiceResultText.text);
        // Sara starts on cell 1, so she ends on 1 plus her throw.
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.Equal(1 + n, P(0).CellNumber);
    }

    [Fact]
    public void AThrowIntoTheTraysSideRestsLeaningAMirrorThrownAgain()
    {
        Offline("Sara", "Reza");
        Assert.True(Until(() => Dice.CanDicing));
        // A drag out to the right edge sends the die against the tray's side; the result text is
        // then the fixed string checked below rather than a digit, and Sara keeps her turn.
        Run("mouse down 640 360", "wait 0.3", "mouse drag 1200 420", "mouse up 1270 440");
        Assert.True(Until(() => Ui.ShowDiceResultText.text == "ﻪﻨﯿﯾﺁ"));
        Assert.True(Until(() => DiceUp && Dice.CanDicing));
        Assert.Equal("Sara", Turn);
        Throw(4);
        Assert.True(Until(() => Turn == "Reza"));
        // Her next throw of 4 takes her from cell 1 to 5.
        Assert.Equal(5, P(0).CellNumber);
    }

    [Fact]
    public void ATouchHeldAcrossTheReArmThrowsTheHiddenDieAndTheThrowEnds()
    {
        Offline("Sara", "Reza");
        Assert.True(Until(() => Dice.CanDicing));
        // The touch begins on Sara's throw, SendResult ends that throw, and the same touch is only
        // released once Reza's die is ready.
        Run("mouse down 640 200", "mouse drag 640 300");
        Dice.SendResult(1);
        Assert.True(Until(() => Turn == "Reza" && Dice.CanDicing));
        Run("mouse up 640 500");
        var pad = Dice.MyTouchPad.GetComponent<UiObject>();
        // After that release the pad is off for a while and must be on again within 5 seconds.
        Assert.False(pad.enabled);
        Assert.True(Until(() => pad.enabled, 5));
    }

    [Fact]
    public void OnlineTheExpiryTimerThrowsForTheUser()
    {
        Online();
        Assert.True(Dice.WithExpireTime && Dice.ExpireTimerObject.activeInHierarchy);
        // With no throw by the user, the die leaves the user's hand at most a second after the
        // expiry time.
        Assert.True(Until(() => !DiceUp, Core.DiceExpireTime + 1));
        int n = P(0).LastDiceResultNumber;
        Assert.InRange(n, 1, 6);
        Assert.True(Until(() => P(0).CellNumber == 1 + n, 10));
    }

    [Fact]
    public void WatchingAroundMovesTheCameraWithinItsBoundsAndReturnsToTheThrow()
    {
        Offline("Sara", "Reza");
        var cam = Core.MyCameraSystem;
        var area = cam.MyBackElement.CameraArea;
        // Half the view's width in world units: orthographicSize times aspect.
        float half = cam.MyCamera.orthographicSize * cam.MyCamera.aspect;
        Assert.True(Until(() => Dice.CanDicing));
        Dice.ChangeStateDicingWithButton(0);
        Assert.True(Dice.DicePageUI.activeInHierarchy);
        Assert.Equal(CameraSystem.CamMode.free, cam.CurrentMode);

        float x = cam.MyCameraTransform.position.x;
        // A drag of 144 pixels left moves the camera 2 units right, 72 pixels to a unit.
        Run("mouse down 640 360", "mouse drag 496 360", "mouse up 496 360");
        Assert.Equal(x + 2, cam.MyCameraTransform.position.x, 2);
        // A far longer drag the same way leaves x at x plus 2, held there by the area's edge.
        Run("mouse down 640 360", "mouse drag -1400 360", "mouse up -1400 360");
        Assert.Equal(x + 2, cam.MyCameraTransform.position.x, 2);
        // A long drag down must still keep the top of the view below the top of the area.
        Run("mouse down 640 360", "mouse drag 640 -3000", "mouse up 640 -3000");
        Assert.True(cam.MyCameraTransform.position.y + cam.MyCamera.orthographicSize < (area.y + area.height));

        var control = One<CamControlTest>();
        control.MyZoomSlider.value = 4;
        control.Zoom(0);
        Assert.Equal(4, cam.MyCamera.orthographicSize);
        // Zoom requests above MaxZoom or below MinZoom leave the size at 4.
        cam.ZoomTo(cam.MaxZoom + 1);
        cam.ZoomTo(cam.MinZoom - 1);
        Assert.Equal(4, cam.MyCamera.orthographicSize);

        // When the watching time is over the state returns to dicing and the camera to target
        // mode.
        Assert.True(Until(() => Dice.CurrentState == DiceController.DicingState.Dining, Dice.WatchAroundTime + 4));
        Assert.Equal(CameraSystem.CamMode.target, cam.CurrentMode);
        Host.Run(3);
        // The width is recomputed because the zoom is now 4.
        half = cam.MyCamera.orthographicSize * cam.MyCamera.aspect;
        Assert.InRange(cam.MyCameraTransform.position.x, area.x + half - 0.01f, area.x + area.width - half + 0.01f);
    }

    [Fact]
    public void ZoomingOutByAnEdgeShiftsTheCameraIntoBounds()
    {
        Offline("Sara", "Reza");
        var cam = Core.MyCameraSystem;
        var area = cam.MyBackElement.CameraArea;
        Assert.True(Until(() => Dice.CanDicing));
        Dice.ChangeStateDicingWithButton(0);
        // The drag puts the camera 1 unit short of its right limit at the current zoom: if that
        // limit is 3 units away, 2 units times 72 is 144 pixels, so to is 496.
        int to = 640 - (int)((area.x + area.width - 1 - cam.MyCamera.orthographicSize * cam.MyCamera.aspect - cam.MyCameraTransform.position.x) * 72);
        Run("mouse down 640 360", "mouse drag " + to + " 360", "mouse up " + to + " 360");
        float x = cam.MyCameraTransform.position.x, half = cam.MaxZoom * cam.MyCamera.aspect;
        // At MaxZoom the wider view would then run past the area's right edge.
        Assert.True(x + half > area.x + area.width);
        Run("type CamControlTest.MyZoomSlider " + cam.MaxZoom, "click CamControlTest.Zoom 0");
        Assert.Equal(cam.MaxZoom, cam.MyCamera.orthographicSize);
        // Zooming out shifts the camera left at least 0.1 and back inside the area.
        Assert.InRange(cam.MyCameraTransform.position.x, area.x + half, x - 0.1f);
        Assert.True(cam.MyCameraTransform.position.x + half < area.x + area.width);
    }

    [Fact]
    public void DiceBoughtOnlineAreChosenAndThrownWithTheirSides()
    {
        Online(shop: true);
        var shop = Ui.DiceShopWindow;
        // The shop shows a button for every die in DiceDB but one.
        Assert.Equal(DiceDB.Instance.Dices.Length - 1, shop.MyButtons.Count(b => b.MyGameObject.activeSelf));
        Assert.True(Ui.ShowUserInfoWindow.MyGameObject.activeInHierarchy);
        shop.MyButtons[1].OnClick();
        // Buying High takes 150 of the 300 coins.
        Assert.Equal(150, User.MyUserData.Coin);
        Assert.Equal("High", Assert.Single(P(0).PlayerDices).Name);
        shop.OnCloseClick();

        Assert.True(Until(() => Ui.DiceSelection.MyGameObject.activeInHierarchy));
        // Entry 0 is the normal die, as the second shop test shows by its 1 to 6 sides, and entry
        // 1 is High.
        Assert.Equal(2, Ui.DiceSelection.MyDices.Length);
        Ui.DiceSelection.MyDices[1].OnClick();
        Assert.True(Until(() => DiceUp));
        Assert.Equal(new[] { 4, 5, 6, 4, 5, 6 }, Sides);
        // A chosen die is taken from the player's dice once thrown.
        Assert.Empty(P(0).PlayerDices);

        Assert.True(Dice.DiceShopButton.activeInHierarchy);
        Dice.OnClickBuyDice();
        Assert.False(DiceUp);
        Ui.DiceShopWindow2.MyButtons[4].OnClick();
        // The in-game shop's fifth button costs 100, leaving 50 of 150.
        Assert.Equal(50, User.MyUserData.Coin);
        Assert.Equal(new[] { true, true, true, false, false, false }, Ui.DiceCustom.Buttons.Select(b => b.activeSelf));
        // The argument is the number moved: from cell 1, 3 gives cell 4.
        Ui.DiceCustom.OnClick(3);
        Assert.True(Until(() => P(0).CellNumber == 4));
    }

    [Fact]
    public void DiceShopsRefuseWithoutCoinsOrRoomAndTheThrowGoesOnWithTheNormalDie()
    {
        Online(shop: true);
        var shop = Ui.DiceShopWindow;
        var dialog = SubDialogueSystem.Instance;
        shop.MyButtons[0].OnClick();
        shop.MyButtons[2].OnClick();
        // These clicks leave the balance at 0 and put up a yes/no dialog whose Yes opens the coin
        // store.
        Assert.Equal(0, User.MyUserData.Coin);
        Assert.True(dialog.YesNoButtonsObject.activeSelf);
        dialog.OnClickYes();
        Assert.True(CoinSystem.Instance.StoreGameObject.activeSelf);
        CoinSystem.Instance.OnClickClose();

        User.MyUserData.Coin = 250;
        shop.MyButtons[2].OnClick();
        shop.MyButtons[3].OnClick();
        // From 250 only 100 is spent, and an Ok-only dialog is shown while the player holds two
        // dice.
        Assert.Equal(150, User.MyUserData.Coin);
        Assert.True(dialog.OkButtonObject.activeSelf && dialog.MyGameObject.activeSelf);
        Assert.Equal(2, P(0).PlayerDices.Count);
        dialog.OnClickOk();
        shop.OnCloseClick();

        Assert.True(Until(() => Ui.DiceSelection.MyGameObject.activeInHierarchy));
        Ui.DiceSelection.MyDices[0].OnClick();
        Assert.True(Until(() => DiceUp));
        Dice.OnClickBuyDice();
        Ui.DiceShopWindow2.MyButtons[0].OnClick();
        // The in-game shop refuses at 150 coins; closing it gives back the raised die with its six
        // normal sides.
        Assert.True(Ui.DiceShopWindow2.NotEnoughCoin.activeSelf);
        Assert.Equal(150, User.MyUserData.Coin);
        Ui.DiceShopWindow2.OnGameCloseClick();
        Assert.True(DiceUp);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Sides);
    }

    [Fact]
    public void AGiftDieFromAChestOffersAChoiceOfItsNumbers()
    {
        Offline("Sara", "Reza");
        // The chest is on cell 2, so a throw of 1 from cell 1 lands on it and gives the Gift die.
        Chest(2, ItemType.Dice);
        Throw(1);
        Assert.True(Until(() => Turn == "Reza" && DiceUp));
        Assert.Equal("Gift", Assert.Single(P(0).PlayerDices).Name);
        Throw(1);
        Assert.True(Until(() => Ui.DiceSelection.MyGameObject.activeInHierarchy));
        Ui.DiceSelection.MyDices[1].OnClick();
        var custom = Ui.DiceCustom;
        Assert.True(custom.MyGameObject.activeInHierarchy);
        Assert.Equal(new[] { false, false, false, true, true, true }, custom.Buttons.Select(b => b.activeSelf));
        Assert.False(DiceUp);
        // From cell 2 a choice of 5 takes Sara to cell 7, and the gift die is used up.
        custom.OnClick(5);
        Assert.True(Until(() => Turn == "Reza"));
        Assert.Equal(7, P(0).CellNumber);
        Assert.Empty(P(0).PlayerDices);
    }

    [Fact]
    public void AReleaseAfterTheThrowEndsFreezesStillLetsTheCameraFollowAgain()
    {
        Offline("Sara", "Reza");
        var cam = Core.MyCameraSystem;
        Assert.True(Until(() => Dice.CanDicing));
        Dice.ChangeStateDicingWithButton(0);
        Run("mouse down 640 360", "mouse drag 600 360");
        Assert.True(cam.Touched);
        // Freezing is turned off between press and release, and the camera must still drop the
        // touch within 10 seconds of the release.
        Core.CameraDicingFrozen = false;
        Run("mouse up 600 360");
        Assert.True(Until(() => !cam.Touched, 10));
    }
}
