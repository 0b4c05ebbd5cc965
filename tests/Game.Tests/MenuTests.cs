/*
 * Main menu: naming a new user, the offline and online panels, phone and exit, the rate prompt by
 * play time, the free offline game limit and its purchase, the settings sliders and the credits
 * scroll. Host.Reset followed by loading Loader restarts over the same data folder, showing what
 * persisted.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void NewUserNamesItselfEmptyAndShortNamesRefused()
    {
        Host.LoadScene("Loader");
        Run("wait 2");
        var window = MainMenuBase.Instance.UsernameWindow.MyGameObject;
        Assert.True(window.activeSelf);
        // An empty name and a two-letter name are refused with a dialogue while the window stays;
        // three letters are accepted and stored.
        Run("click UsernameWindow.OnAcceptClick");
        Assert.Equal(EmptyName, Message);
        Run("click SubDialogueSystem.OnClickOk", "type UsernameWindow.UserNameInputField Al", "click UsernameWindow.OnAcceptClick");
        Assert.Equal(ShortName, Message);
        Assert.True(window.activeSelf);
        Run("click SubDialogueSystem.OnClickOk", "type UsernameWindow.UserNameInputField Ali", "click UsernameWindow.OnAcceptClick", "wait 0.5");
        Assert.False(window.activeSelf);
        Assert.Contains("\"name\": \"Ali\"", Store);
        // a named user isn't asked again
        Host.Reset();
        // Reset kept the folder, so the stored name is found and the window stays hidden.
        Host.LoadScene("Loader");
        Run("wait 2");
        Assert.False(MainMenuBase.Instance.UsernameWindow.MyGameObject.activeSelf);
    }

    [Fact]
    public void MenuPanelsOfflineBoardPhoneAndExit()
    {
        StartNamed();
        var menu = MainMenuBase.Instance;
        Run("click MainMenuBase.GoOffline");
        Assert.True(menu.OfflineMode.activeSelf && !menu.OnlineMode.activeSelf);
        Assert.EndsWith("5", menu.OfflineGameCountText.text);
        Run("click MainMenuBase.OnClickOfflineBoard");
        Assert.True(menu.PageOfflineLimit.activeSelf && menu.PageLimitNotText.activeSelf && !menu.PageLimitAlertText.activeSelf);
        Run("click MainMenuBase.OnCLoseOffliNEnOTIFpAGE", "click MainMenuBase.BackTooOnlineMenu");
        Assert.False(menu.PageOfflineLimit.activeSelf);
        Assert.True(menu.OnlineMode.activeSelf && !menu.OfflineMode.activeSelf);

        Assert.Contains("Phone: opened", Out("click MainMenuBase.OnClickPhone"));
        Assert.Equal(300, User.MyUserData.Coin);
        Phone.OnCollected(-1, 500); // the plug-in's gift: coins and no ads
        // The gift adds 500 to the starting 300.
        Assert.Equal(800, User.MyUserData.Coin);
        Assert.True(MainManager.Instance.AdadPurchased);

        // Exit asks first: No leaves the game running, Yes requests quit.
        Run("click MainMenuBase.ExitButton", "click SubDialogueSystem.OnClickNo");
        Assert.False(Host.QuitRequested);
        Run("click MainMenuBase.ExitButton", "click SubDialogueSystem.OnClickYes");
        Assert.True(Host.QuitRequested);
    }

    /// <summary>
    /// Sets the total play time in seconds, reloads the main menu and reports whether a dialogue
    /// opened; the answer is clicked either way.
    /// </summary>
    bool RatePrompt(float playTime, string answer)
    {
        User.TotalPlayingTime = playTime;
        Scene.Load(Scenes.MainMenu, true);
        Run("wait 0.5");
        bool asked = Message != null;
        Run("click SubDialogueSystem." + answer);
        return asked;
    }

    [Fact]
    public void RatePromptAfterHalfAnHourThenAnHourUntilRated()
    {
        StartNamed();
        // Asked past 1800 s and past 3600 s but not before: 1700 and 3500 pass quietly, 1801 and
        // 3601 ask, and once rated even 9000 no longer asks.
        Assert.False(RatePrompt(1700, "OnClickYes"));
        Assert.True(RatePrompt(1801, "OnClickNo"));
        Assert.False(RatePrompt(3500, "OnClickYes"));
        Assert.True(RatePrompt(3601, "OnClickYes"));
        Assert.True(MainMenuBase.Instance.Rated);
        Assert.False(RatePrompt(9000, "OnClickYes"));
    }

    [Fact]
    public void FreeOfflineGamesEndAtFiveAndUnpaidPurchaseKeepsTheLimit()
    {
        StartNamed();
        var menu = MainMenuBase.Instance;
        User.FreeOfflineCount = 5;
        // At five free games the two-player button keeps the menu up and opens the limit page with
        // its alert.
        Run("click MainMenuBase.GoOffline", "click MainMenuBase.OnClickCoOpButton 2", "wait 0.5");
        Assert.StartsWith(Farsi.Fix("بازی های رایگان تمام شده است"), menu.OfflineGameCountText.text);
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);
        Assert.True(menu.PageOfflineLimit.activeSelf && menu.PageLimitAlertText.activeSelf && !menu.PageLimitNotText.activeSelf);

        // With the default billing the purchase is not completed: a message shows and the limit
        // stays.
        Run("click MainMenuBase.BuyOffline");
        Assert.False(menu.PageOfflineLimit.activeSelf);
        Assert.StartsWith(".ﺪﺸﻧ ﻡﺎﺠﻧﺍ ﺎﻤﺷ ﺪﯾﺮﺧ", Message);
        Run("click SubDialogueSystem.OnClickOk", "click MainMenuBase.OnClickCoOpButton 2", "wait 0.5");
        Assert.False(User.MyUserData.OfflinePurchase);
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);

        // Four used games still open the name setup.
        User.FreeOfflineCount = 4;
        Run("click MainMenuBase.OnClickCoOpButton 2", "wait 0.5");
        Assert.Equal(Scenes.SetUserNames, Scene.CurrentScene);
    }

    class PaidBilling : InAppPurchases
    {
        /// <summary>
        /// Reports every purchase as done at once, with an empty message.
        /// </summary>
        public override void Buy(int index, inAppPurchaseDoneDelegate done) { done(index, true, ""); }
    }

    [Fact]
    public void PaidOfflinePurchaseLiftsTheLimitAndTheAds()
    {
        StartNamed();
        var items = InAppPurchases.Instance.items;
        // Added to the purchases object with the same item list.
        InAppPurchases.Instance.gameObject.AddComponent<PaidBilling>().items = items;
        User.FreeOfflineCount = 5;
        string log = Out("click MainMenuBase.GoOffline", "click MainMenuBase.BuyOffline", "click SubDialogueSystem.OnClickOk");
        Assert.Contains("disableBannerAds", log);
        Assert.False(MainMenuBase.Instance.PlayOfflineBoardCount.activeSelf);
        // no forced ad after a game
        Scene.Load(Scenes.AdScene, true);
        // After the purchase the ad scene goes straight back to the menu without the other-games
        // screen.
        Run("wait 1");
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);
        Assert.DoesNotContain(Host.All<SytaVel.OtherGamesSceneController>(), o => o.gameObject.activeInHierarchy);
        Run("click MainMenuBase.GoOffline", "click MainMenuBase.OnClickCoOpButton 2", "wait 0.5");
        Assert.Equal(Scenes.SetUserNames, Scene.CurrentScene);
    }

    static float Mixer(string name)
    {
        // Reads the mixer's non-public values dictionary; a name never set throws
        // KeyNotFoundException.
        var values = typeof(AudioMixer).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((Dictionary<string, float>)values.GetValue(MainManager.Instance.Settings.MyMixer))[name];
    }

    [Fact]
    public void SettingsSlidersAreKeptAndPushedToTheMixer()
    {
        StartNamed();
        var s = MainMenuBase.Instance.MySettings;
        Run("click MainMenuBase.OnSettingsClick");
        Assert.True(s.MyGameObject.activeSelf);
        Assert.Equal("1.0 ﻪﺨﺴﻧ", s.VersionText.text);
        // The defaults are -5, -15 and 0.
        Assert.Equal((-5f, -15f, 0f), (s.SfxSlider.value, s.MusicSlider.value, s.DialogSlider.value));
        Run("click UI_MainMenu_Settings.OnChangeSfxSlider -10", "click UI_MainMenu_Settings.OnChangeMusicSlider -30",
            "click UI_MainMenu_Settings.OnChangeDialogSlider -20", "click UI_MainMenu_Settings.OnCloseClick");
        Assert.False(s.MyGameObject.activeSelf);
        // The new values reach the mixer, and after a restart both the sliders and the mixer load
        // them again.
        Assert.Equal((-10f, -30f, -20f), (Mixer("sfx"), Mixer("music"), Mixer("dialog")));

        Host.Reset();
        Host.LoadScene("Loader");
        Run("wait 2", "click MainMenuBase.OnSettingsClick");
        s = MainMenuBase.Instance.MySettings;
        Assert.Equal((-10f, -30f, -20f), (s.SfxSlider.value, s.MusicSlider.value, s.DialogSlider.value));
        Assert.Equal((-10f, -30f, -20f), (Mixer("sfx"), Mixer("music"), Mixer("dialog")));
    }

    [Fact]
    public void CreditsScrollStopWhileDraggedAndWrap()
    {
        StartNamed();
        var c = MainMenuBase.Instance.MySettings.Credits;
        Run("click MainMenuBase.OnSettingsClick", "click UI_MainMenu_Settings.OnClickCredits", "wait 1");
        Assert.True(c.myGameObject.activeSelf);
        // Credits start at y = -200, hold still while dragged, and after release scroll to
        // somewhere between -300 and -200.
        Assert.Equal(-200, c.contentTransform.anchoredPosition.y, 0.5);
        Run("click CreditsWindow.DragStarted", "wait 1");
        Assert.Equal(-200, c.contentTransform.anchoredPosition.y, 0.5);
        Run("click CreditsWindow.DragEnded", "wait 5.5");
        Assert.InRange(c.contentTransform.anchoredPosition.y, -300, -200);
        Run("click CreditsWindow.Deactivate");
        Assert.False(c.myGameObject.activeSelf);
    }
}
