/*
 * The ad shown after a game: none when ads were bought, else the publisher's other-games page when
 * it is loaded, else an interstitial ad. done runs when that ends.
 */
using System;
using UnityEngine;
using SytaVel;

public class ForceVideoAd : MonoBehaviour
{
    public void ShowForceAd(Action done)
    {
        if (MainManager.Instance.AdadPurchased)
            done();
        else if (SytaVelProduct.IsLoaded)
            SytaVelProduct.ShowProduct(done);
        else
            InterestialAdManager.Instance.ShowAd((result, systemName) => done());
    }
}
