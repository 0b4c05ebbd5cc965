using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SignsInAndOpensTheMainMenuOnline()
    {
        Host.LoadScene("Loader");
        Run("wait 2");
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);
        Assert.Equal(ConnectionState.Online, MainManager.Instance.CurrentConnection);
        Assert.True(MainMenuBase.Instance.OnlineMode.activeSelf);
    }
}
