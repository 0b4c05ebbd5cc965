/*
 * Starts from the Loader scene and checks the sign-in paths. A normal start reaches the online
 * main menu. A server asking for a newer version shows the force-update page. With no server, the
 * error page offers retry or offline play, and a name given offline is sent with the later online
 * login. The version rule is written as JSON under Dir, and the stored user data is read through
 * Store.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SignsInAndOpensTheMainMenuOnline()
    {
        Host.LoadScene("Loader");
        // Two seconds are allowed for the login and the first scene to finish, and the log they
        // produce is kept.
        string log = Out("wait 2");
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);
        Assert.Equal(ConnectionState.Online, MainManager.Instance.CurrentConnection);
        Assert.True(MainMenuBase.Instance.OnlineMode.activeSelf);
        // The log must contain a "Time Service:" line.
        Assert.Contains("Time Service:", log);
        Assert.False(Loader.Instance.ForceUpdateGameObject.activeSelf);
        Assert.True(Loader.Instance.MenuAudio.isPlaying && Loader.Instance.MenuAudio.volume > 0.4f);
        // With no name given, the stored user's name is "none".
        Assert.Contains("\"name\": \"none\"", Store);
        // a scene change: the black screen on, the next scene, the black screen off
        Scene.Load(Scenes.SelectCharacter);
        Run("wait 0.1");
        // At 0.1 s the black screen is up but the old scene is still loaded, and by 0.6 s the new
        // scene is in and the screen is cleared.
        Assert.True(Loader.Instance.MyBlackScreen.MyAnimator.GetBool("Show"));
        Assert.Equal(Scenes.MainMenu, Object.FindObjectOfType<SceneController>().MyScene);
        Run("wait 0.5");
        Assert.Equal(Scenes.SelectCharacter, Object.FindObjectOfType<SceneController>().MyScene);
        Assert.False(Loader.Instance.MyBlackScreen.MyAnimator.GetBool("Show"));
    }

    [Fact]
    public void ServerWantingANewerVersionShowsTheForceUpdatePage()
    {
        // A lowestVersion above the running version must bring up the force-update page.
        File.WriteAllText(Path.Combine(Dir, "backtory-server.json"), "{\"lowestVersion\": \"1.1\", \"users\": []}");
        Host.LoadScene("Loader");
        Run("wait 2");
        Assert.True(Loader.Instance.ForceUpdateGameObject.activeSelf);
        // The force-update button opens the store page for the app's package ID.
        Assert.Contains("OpenURL: bazaar://details?id=com.sytavel.mpo", Out("click Loader.OnClickForceUpdate"));
    }

    [Fact]
    public void NoServerShowsTheErrorPageThenOfflineOrRetry()
    {
        NoServer();
        Host.LoadScene("Loader");
        Run("wait 2");
        Assert.True(Loader.Instance.ErroPage.activeSelf);
        Assert.False(Loader.Instance.ConnectionPage.activeSelf);
        // The expected text is passed through Farsi.Fix so it matches the text as it is displayed.
        Assert.StartsWith(Farsi.Fix("ارتباط با سرور برقرار نشد."), Loader.Instance.ErrorText.text);
        Assert.Equal(Scenes.Loader, Scene.CurrentScene);

        // Retry shows the connection page at once, and with the server still missing the error
        // page comes back within a second.
        Run("click Loader.RetryToConnect");
        Assert.True(Loader.Instance.ConnectionPage.activeSelf && !Loader.Instance.ErroPage.activeSelf);
        Run("wait 1");
        Assert.True(Loader.Instance.ErroPage.activeSelf);
        Run("click Loader.GotogameOffline", "wait 1");
        Assert.Equal(ConnectionState.Offline, MainManager.Instance.CurrentConnection);
        Assert.True(MainMenuBase.Instance.OfflineMode.activeSelf && !MainMenuBase.Instance.OnlineMode.activeSelf);
        // a name given offline goes up with the login of going online
        Run("type UsernameWindow.UserNameInputField Ali", "click UsernameWindow.OnAcceptClick", "wait 0.5");
        // With BACKTORY_STORE cleared, the next login must succeed, as the online state checked
        // after it requires.
        System.Environment.SetEnvironmentVariable("BACKTORY_STORE", null);
        // Going online this way ends on character select.
        Run("click MainMenuBase.OnClickOn 0", "wait 2");
        Assert.Equal(ConnectionState.Online, MainManager.Instance.CurrentConnection);
        Assert.Equal(Scenes.SelectCharacter, Scene.CurrentScene);
        Assert.Contains("\"name\": \"Ali\"", Store);
    }

    [Fact]
    public void ServerLostGoingOnlineShowsTheErrorPageAndOfflineStaysInTheMenu()
    {
        StartNamed();
        var menu = MainMenuBase.Instance;
        NoServer();
        Run("click MainMenuBase.OnClickOn 0", "wait 1");
        Assert.True(Loader.Instance.ErroPage.activeSelf);
        Run("click Loader.GotogameOffline", "wait 1");
        // Going offline after a failed online attempt keeps the same menu instance instead of
        // reloading it.
        Assert.Same(menu, MainMenuBase.Instance);
        Assert.True(menu.OfflineMode.activeSelf && !menu.OnlineMode.activeSelf);
        Assert.Equal(ConnectionState.Offline, MainManager.Instance.CurrentConnection);
    }
}
