/*
 * Tests the page that advertises other games. After the named start it checks the game list and a
 * cached poster, then opens the ad scene and drives its download and back buttons. A second test
 * reads a list from a local file and checks that the own game is kept in the list but never cached
 * or shown, that the other posters are cached on disk, and that the least-seen game is shown next.
 * The Product helper keeps its object inactive until every field is set, so the component starts
 * with the file URL, bundle ID and prefab already in place.
 */
using System.IO;
using System.Linq;
using SytaVel;
using UnityEngine;
using Xunit;

public class OtherGamesTests : GameTest
{
    [Fact]
    public void AfterAGameTheOtherGamesPageDownloadsAndGoesBack()
    {
        StartNamed();
        // These three titles come from the list that StartNamed sets up.
        Assert.Equal(new[] { "Board Race", "Ludo Night", "Chess Club" }, One<SytaVelProduct>().Games.Select(g => g.gameTitle));
        // Posters are cached under Dir/SytaVel, in a folder named by the game's bundle ID and
        // under the poster's file name.
        Assert.True(File.Exists(Path.Combine(Dir, "SytaVel", "com.example.ludo", "ludo.png")));
        Scene.Load(Scenes.AdScene);
        Run("wait 1");
        var page = One<OtherGamesSceneController>();
        // The static field holds the game the page chose to show.
        var game = OtherGamesSceneController.game;
        Assert.True(page.landscapeLayout.activeSelf && !page.portraitLayout.activeSelf);
        // Assert.Same requires the poster to reuse the game's own sprite object, not a copy.
        Assert.Same(game.image, page.gamePosters[0].sprite);
        Assert.True(page.downloadButtons[0].activeSelf);
        Assert.Contains("ﺩﻮﻠﻧﺍﺩ", page.downloadTexts[0].text);
        // Out runs the click and returns the log, where opening a URL is logged as "OpenURL: "
        // followed by the address.
        Assert.Contains("OpenURL: " + game.url, Out("click OtherGamesSceneController.DownloadButton_Click"));
        Run("click OtherGamesSceneController.GoBackButton_Click", "wait 1");
        // The page is destroyed by now, and Unity's overloaded == makes a destroyed object equal
        // null.
        Assert.True(page == null);
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);
        Scene.Load(Scenes.AdScene);
        Run("wait 1");
        // Opening the page a second time must pick a different game from the first.
        Assert.NotEqual(game.gameTitle, OtherGamesSceneController.game.gameTitle);
    }

    static SytaVelProduct Product(string list)
    {
        var g = new GameObject("SytaVel");
        // AddComponent on an inactive object delays Awake until SetActive(true), so the fields
        // below are set before the component runs.
        g.SetActive(false);
        var s = g.AddComponent<SytaVelProduct>();
        s.fileUrl = "file://" + list;
        // This is the upper-case form of the own game's ID in the list, so the own game is still
        // recognised when the case differs.
        s.bundleID = "COM.SYTAVEL.MPO";
        s.isDebugEnabled = true;
        s.prefab = new GameObject("Page");
        s.prefab.SetActive(false);
        g.SetActive(true);
        return s;
    }

    [Fact]
    public void ListReadOwnGameSkippedPostersCachedLeastSeenShown()
    {
        string p = Path.Combine(Dir, "p"), list = Path.Combine(Dir, "list.txt");
        Directory.CreateDirectory(p);
        var png = new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 4, 0, 0, 0, 4 };
        foreach (var n in new[] { "own", "ludo", "chess" })
            File.WriteAllBytes(Path.Combine(p, n + ".png"), png);
        // Each game takes five lines: title, bundle ID, poster URL, store URL and button text,
        // with a blank line between games. For the last game the button line is "*", which gives a
        // null button text and isAvailable false.
        File.WriteAllText(list, string.Join("\n", "Own", "com.sytavel.mpo", "file://" + p + "/own.png", "bazaar://own", "Get 1", "",
            "Ludo", "com.example.ludo", "file://" + p + "/ludo.png", "bazaar://ludo", "Get 2", "",
            "Chess", "com.example.chess", "file://" + p + "/chess.png", "bazaar://chess", "*"));
        var s = Product(list);
        bool done = false;
        // The callback must already have run when ShowProduct returns, because done is checked
        // straight after the call.
        SytaVelProduct.ShowProduct(() => done = true);
        Assert.True(done);
        Run("wait 0.5");
        Assert.Equal(new[] { "Own", "Ludo", "Chess" }, s.Games.Select(g => g.gameTitle));
        Assert.Equal(("Get 2", true, null, false), (s.Games[1].buttonText, s.Games[1].isAvailable, s.Games[2].buttonText, s.Games[2].isAvailable));
        // Only Ludo and Chess are cached, each as bundle folder and file name, and the own game's
        // poster is left out.
        Assert.Equal(new[] { "com.example.chess/chess.png", "com.example.ludo/ludo.png" }, Directory.GetFiles(Path.Combine(Dir, "SytaVel"), "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(Path.Combine(Dir, "SytaVel"), f)).OrderBy(n => n));
        // Showing four times: each half must contain both games, so a game is not repeated until
        // the other has been seen.
        var shown = Enumerable.Range(0, 4).Select(i => { SytaVelProduct.ShowProduct(); return OtherGamesSceneController.game.gameTitle; }).ToArray();
        Assert.Equal(new[] { "Chess", "Ludo" }, shown.Take(2).OrderBy(t => t));
        Assert.Equal(new[] { "Chess", "Ludo" }, shown.Skip(2).OrderBy(t => t));

        Directory.Delete(p, true); // the posters come from the cache now
        // The reset clears the loaded objects, but the cache files under Dir stay on disk.
        Host.Reset();
        Product(list);
        Assert.Contains("Poster of game Ludo fetched from local disk", Out("wait 0.5"));
        Assert.True(SytaVelProduct.IsLoaded);
    }
}
