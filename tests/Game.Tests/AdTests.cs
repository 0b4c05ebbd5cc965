/*
 * Checks the interstitial ad manager: the banner and forced-ad path from the loader to the main
 * menu, and the choice among providers by readiness and by a disabled-systems bit mask that
 * outlasts a host reset.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>A second ad provider beside Tapsell, its ad ready or not.</summary>
    class FakeAds : InterestialAdSystemBase
    {
        public bool Ready = true;
        public override bool IsAdAvailable { get { return Ready; } }
        public override void ShowAd(Action<AdShowResult, string> done, string data = "") { done(AdShowResult.Showed, systemName); }
    }

    [Fact]
    public void BannerOnAndAfterAGameTheForcedAdThenTheMainMenu()
    {
        File.WriteAllText(Path.Combine(Dir, "SytaVel"), ""); // the posters can't be cached: no other-games page
        Host.LoadScene("Loader");
        Assert.Contains("enableBannerAds", Out("wait 2.5"));
        Assert.False(SytaVel.SytaVelProduct.IsLoaded);
        Scene.Load(Scenes.AdScene);
        string log = Out("wait 0.5");
        Assert.Equal(Scenes.MainMenu, Scene.CurrentScene);
        Assert.Contains("Done", log);
        Assert.False(InterestialAdManager.Instance.IsAdOnRunning);
    }

    [Fact]
    public void ManagerPicksTheFirstEnabledProviderWithAnAdAndKeepsTheMask()
    {
        StartNamed();
        var ads = InterestialAdManager.Instance;
        var fake = new GameObject("Fake").AddComponent<FakeAds>();
        fake.systemName = "Fake";
        // The fake is put first, so while it is ready it is picked over Tapsell.
        ads.adSystems = new InterestialAdSystemBase[] { fake, ads.adSystems[0] };
        string got = null;
        // got is cleared on each show, so a result left from an earlier call cannot pass a later
        // assertion.
        Action show = () => { got = null; ads.ShowAd((r, s) => got = r + " " + s); };
        show();
        Assert.Equal("Showed Fake", got);
        fake.Ready = false;
        show();
        Assert.True(ads.IsAdOnRunning);
        Run("wait 0.1");
        Assert.Equal("Showed Tapsell", got);
        Assert.False(ads.IsAdOnRunning);

        ads.SetDisabledSystems(2); // bit 1: Tapsell off
        Assert.False(ads.IsAdAvailable);
        show();
        // With no provider available the result is Failed with an empty system name, hence the
        // trailing space.
        Assert.Equal("Failed ", got);
        fake.Ready = true;
        ads.SetDisabledSystems(1); // bit 0: Fake off
        show();
        Run("wait 0.1");
        Assert.Equal("Showed Tapsell", got);

        Host.Reset(); // the mask is kept: Tapsell, now first, stays off
        Host.LoadScene("Loader");
        Run("wait 1");
        Assert.False(InterestialAdManager.Instance.IsAdAvailable);
    }
}
