/*
 * Walks the offline co-op setup for two players. Each player enters a name, and an empty or
 * too-short name is rejected with a message that must be dismissed. Each player then picks a
 * character, and after the second player the level select starts the game. Step clicks one button,
 * waits, and checks both the scene and MainManager's current local player index, so the
 * back-button test can trace how back moves between the two players' name and character pages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Offline game setup (names, characters, level) and its back buttons.</summary>
public class SetupTests : GameTest
{
    [Fact]
    public void OfflineSetupNamesCharactersLevelThenTheGame()
    {
        StartNamed();
        // The argument 2 asks for two local players.
        Run("click MainMenuBase.GoOffline", "click MainMenuBase.OnClickCoOpButton 2", "wait 0.5");
        var names = One<ChangeNameScene>();
        Assert.Equal("Alireza", names.UserNameInputField.text);
        // The title starts with the player number, here "1 " for the first player.
        Assert.StartsWith("1 ", names.TitleText.text);
        // Typing with no text leaves the field empty, which gives the EmptyName message.
        Run("type ChangeNameScene.UserNameInputField", "click ChangeNameScene.OnAcceptClick");
        Assert.Equal(EmptyName, Message);
        Run("click SubDialogueSystem.OnClickOk", "type ChangeNameScene.UserNameInputField Sa", "click ChangeNameScene.OnAcceptClick", "wait 0.5");
        Assert.Equal(ShortName, Message);
        // The rejected short name keeps the player on the names scene.
        Assert.Equal(Scenes.SetUserNames, Scene.CurrentScene);
        Run("click SubDialogueSystem.OnClickOk", "type ChangeNameScene.UserNameInputField Sara", "click ChangeNameScene.OnAcceptClick", "wait 0.5");
        Assert.True(One<UI_Menu_SelectCharacter>().OfflinPlaeyrUsername.activeSelf);
        // Leaving the character page takes two clicks on the purchase button.
        Run("click UI_Menu_SelectCharacter.OnClickPurchase", "click UI_Menu_SelectCharacter.OnClickPurchase", "wait 0.5");
        Assert.StartsWith("2 ", One<ChangeNameScene>().TitleText.text);
        // The second player picks icon 1, so the two players end up with characters 0 and 1.
        Run("type ChangeNameScene.UserNameInputField Reza", "click ChangeNameScene.OnAcceptClick", "wait 0.5",
            "click UI_Menu_SelectCharacter_IconesPrefab[1].OnClick", "wait 0.5",
            "click UI_Menu_SelectCharacter.OnClickPurchase", "click UI_Menu_SelectCharacter.OnClickPurchase", "wait 0.5");
        Assert.Equal(Scenes.SelectLevel, Scene.CurrentScene);
        // The long wait covers loading the game scene.
        Run("click UI_Menu_SelectLevel.OnSelectClick", "wait 6");
        Assert.Equal(Scenes.GamePlay, Scene.CurrentScene);
        Assert.Equal(new[] { "Sara", "Reza" }, CoreManager.Instance.Players.Select(p => p.Name));
        Assert.Equal(new[] { 0, 1 }, CoreManager.Instance.Players.Select(p => p.BackToryChracterId));
        // Playing one offline game sets FreeOfflineCount to 1. Backing out of setup in the test
        // below leaves it at 0.
        Assert.Equal(1, User.FreeOfflineCount);
        Assert.Equal(300, User.MyUserData.Coin);
        // The menu music stops once the game is running.
        Assert.False(Loader.Instance.MenuAudio.isPlaying);
    }

    void Step(string click, Scenes scene, int player)
    {
        Run("click " + click, "wait 0.5");
        Assert.Equal((scene, player), (Scene.CurrentScene, MainManager.Instance._currentLocalPlayerSetting));
    }

    [Fact]
    public void OfflineSetupBackButtonsStepBack()
    {
        StartNamed();
        Run("click MainMenuBase.GoOffline");
        Step("MainMenuBase.OnClickCoOpButton 2", Scenes.SetUserNames, 0);
        Step("ChangeNameScene.OnAcceptClick", Scenes.SelectCharacter, 0);
        Step("UI_Menu_SelectCharacter.OnBackClick", Scenes.SetUserNames, 0);
        Step("ChangeNameScene.OnAcceptClick", Scenes.SelectCharacter, 0);
        Run("click UI_Menu_SelectCharacter.OnClickPurchase");
        // Confirming player 0's character moves on to player 1's name page.
        Step("UI_Menu_SelectCharacter.OnClickPurchase", Scenes.SetUserNames, 1);
        // Back from player 1's name page returns to player 0's character page, and the index drops
        // back to 0.
        Step("ChangeNameScene.OnBackClick", Scenes.SelectCharacter, 0);
        Run("click UI_Menu_SelectCharacter.OnClickPurchase");
        Step("UI_Menu_SelectCharacter.OnClickPurchase", Scenes.SetUserNames, 1);
        Run("type ChangeNameScene.UserNameInputField Reza");
        Step("ChangeNameScene.OnAcceptClick", Scenes.SelectCharacter, 1);
        // After player 1's character the setup goes on to level select.
        Step("UI_Menu_SelectCharacter.OnClickPurchase", Scenes.SelectLevel, 1);
        Step("UI_Menu_SelectLevel.OnBackClick", Scenes.SelectCharacter, 1);
        Step("UI_Menu_SelectCharacter.OnBackClick", Scenes.SetUserNames, 1);
        Step("ChangeNameScene.OnBackClick", Scenes.SelectCharacter, 0);
        Step("UI_Menu_SelectCharacter.OnBackClick", Scenes.SetUserNames, 0);
        // Back from player 0's name page leaves the setup for the main menu.
        Step("ChangeNameScene.OnBackClick", Scenes.MainMenu, 0);
        Assert.Equal(0, User.FreeOfflineCount);
    }
}
