/*
 * Drives the in-game panels of an offline two-player game through clicks and waits. The option
 * page hides the coins and the radar and restores both when it closes. Leaving by the exit button
 * asks first, and only a yes goes to the ad scene. The banner, avatar info, turn timer and voice
 * emoji are each shown and checked for how long they stay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The in-game panels of an offline game of two.</summary>
public class PanelTests : GameTest
{
    [Fact]
    public void OptionPageHidesCoinsAndRadarExitAsksThenTheAd()
    {
        StartOffline();
        var ui = One<OnlineGamePlayUIManager>();
        // The coin display state is saved before the menu opens, so the test can later check it is
        // restored exactly.
        var coins = CoinSystem.Instance.CurrentCoinSystem;
        Run("click UI_GamePlay_OptionPage.OnMenuClick");
        Assert.True(ui.OptionWindow.PageGameObject.activeSelf && CoreManager.Instance.OptionMenuIsActive);
        Assert.Equal(CoinSystem.CoinSystemState.Hidden, CoinSystem.Instance.CurrentCoinSystem);
        // The radar is hidden through its animator's "Hidden" bool, not by deactivating it.
        Assert.True(ui.RadarWindow.MyAnimator.GetBool("Hidden"));
        Run("click UI_GamePlay_OptionPage.OnMenuClick");
        Assert.False(ui.OptionWindow.PageGameObject.activeSelf || CoreManager.Instance.OptionMenuIsActive);
        Assert.Equal(coins, CoinSystem.Instance.CurrentCoinSystem);
        Assert.False(ui.RadarWindow.MyAnimator.GetBool("Hidden"));

        // Answering no keeps the game running in GamePlay.
        Run("click UI_GamePlay_OptionPage.OnEXITClick", "click SubDialogueSystem.OnClickNo", "wait 0.5");
        Assert.Equal(Scenes.GamePlay, Scene.CurrentScene);
        Run("click UI_GamePlay_OptionPage.OnEXITClick", "click SubDialogueSystem.OnClickYes", "wait 1");
        Assert.Equal(Scenes.AdScene, Scene.CurrentScene);
        // Leaving the game destroys CoreManager, which Unity's == reports as null.
        Assert.True(CoreManager.Instance == null);
    }

    [Fact]
    public void BannerPlayerInfoTimerAndVoiceEmoji()
    {
        StartOffline();
        var ui = One<OnlineGamePlayUIManager>();
        Assert.Equal("Alireza", One<UI_GamePlay_Offline_Username>().TitleText.text);
        Assert.True(One<UI_GamePlay_Offline_Username>().MyAnimator.GetBool("Show"));

        var info = ui.ShowUserInfoWindow;
        // Index 1 is the second player.
        ui.ShowAvatarInfo(1);
        Assert.Equal("Sara", info.TitleText.text);
        // One dice icon is active for each dice that player owns.
        Assert.Equal(CoreManager.Instance.Players[1].Controller.PlayerDices.Count, info.DiceGameObject.Count(d => d.activeSelf));
        ui.HideAvatarInfo();
        // Hiding is animated: the window is still active 0.1 s later and gone by 0.4 s.
        Run("wait 0.1");
        Assert.True(info.MyGameObject.activeSelf);
        Run("wait 0.3");
        Assert.False(info.MyGameObject.activeSelf);

        var timer = ui.TimerWindow;
        // With a one-second timer, the fill is about 0.5 after half a second, and both the sound
        // and the animation have stopped by 1.1 s.
        ui.ShowTimer(1, null);
        Assert.True(timer.TickTockAudio.isPlaying && timer.TimerAnimator.GetBool("Show"));
        Run("wait 0.5");
        Assert.Equal(0.5, timer.FillImage.fillAmount, 0.05);
        Run("wait 0.6");
        Assert.False(timer.TickTockAudio.isPlaying || timer.TimerAnimator.GetBool("Show"));

        Run("click EmojiSenderWindow.OnClick");
        Assert.True(ui.EmojiSenderWindow.MyGameObject.activeSelf);
        Run("click OnlineGamePlayUIManager.PlayVoiceEmoji Laugh");
        Assert.False(ui.EmojiSenderWindow.MyGameObject.activeSelf);
        Assert.True(CoreManager.Instance.Players[0].Controller.MyPlayerSettings.MyAudioSource.isPlaying);
        // Laugh shows the emoji sprite at index 1 on a radar entry, and the Cry sent later shows
        // index 3.
        Assert.Contains(Host.All<UI_PlayerRadar_Thing>(), t => t.EmojiObj.activeInHierarchy && t.EmojiImage.sprite == CoreManager.Instance.EmojiSprites[1]);
        // The 1.5 s wait lets the first emoji finish before the second one is sent.
        Run("wait 1.5", "click EmojiSenderWindow.OnClick", "click OnlineGamePlayUIManager.PlayVoiceEmoji Cry");
        Assert.Contains(Host.All<UI_PlayerRadar_Thing>(), t => t.EmojiObj.activeInHierarchy && t.EmojiImage.sprite == CoreManager.Instance.EmojiSprites[3]);
    }
}
