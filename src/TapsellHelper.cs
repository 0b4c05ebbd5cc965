/*
 * Adapts the Tapsell SDK to the provider contract. Start initializes the SDK with the key,
 * requests an ad and registers the reward listener. The SDK's availability callback stores the ad
 * id and marks the provider ready. ShowAd shows that id, marks it not ready and requests the next
 * ad. The SDK's finish result reaches the manager through _Finished.
 */
using UnityEngine;
using TapsellSDK;

public class TapsellHelper : InterestialAdSystemBase
{

    public string tapsellKey;
    public bool onlyShowCachedAds;

    public override bool IsAdAvailable
    {
        get
        {
            return isAvailable;
        }
    }

    System.Action<AdShowResult, string> _done;
    string adID;
    bool isAvailable;
    // Use this for initialization
    void Start()
    {
        Tapsell.initialize(tapsellKey);

        // The first request uses this zone; every later one uses the data string passed to ShowAd.
        RequestAd("YOUR_TAPSELL_ZONE_ID");

        Tapsell.setRewardListener(_Finished);
    }

    void RequestAd(string zone)
    {
        Tapsell.requestAd(zone, onlyShowCachedAds,
            onAdAvailableAction,
            onNoAdAvailableAction,
            onErrorAction,
            onNoNetworkAction,
            onExpiringAction
        );
    }

    public override void ShowAd(System.Action<AdShowResult, string> done, string data)
    {
        _done = done;
        TapsellShowOptions showOptions = new TapsellShowOptions();
        // The ad shows with back disabled, landscape locked and no dialog.
        showOptions.backDisabled = true;
        showOptions.immersiveMode = false;
        showOptions.rotationMode = TapsellShowOptions.ROTATION_LOCKED_LANDSCAPE;
        showOptions.showDialog = false;

        Tapsell.showAd(adID, showOptions);
        // Cleared right after showing, so the manager skips this provider until a new availability
        // callback arrives.
        isAvailable = false;

        RequestAd(data);
    }

    /// <summary>
    /// A completed and rewarded ad maps to Installed, a completed unrewarded one to Showed, and an
    /// incomplete one to CancelledByUser. Nothing is reported while _done is null.
    /// </summary>
    void _Finished(TapsellAdFinishedResult result)
    {
        if (_done != null)
        {
            if (result.completed)
            {
                if (result.rewarded)
                {
                    _done(AdShowResult.Installed, systemName);
                }
                else
                {
                    _done(AdShowResult.Showed, systemName);
                }
            }
            else
            {
                _done(AdShowResult.CancelledByUser, systemName);
            }
        }
    }
    void onAdAvailableAction(TapsellResult result)
    {
        adID = result.adId;
        isAvailable = true;
    }

    /// <summary>
    /// Only an expiring ad whose id matches the stored one clears availability.
    /// </summary>
    void onExpiringAction(TapsellResult result)
    {
        if (result.adId == adID)
        {
            isAvailable = false;
        }
    }

    /// <summary>
    /// These callbacks leave isAvailable as it was.
    /// </summary>
    void onNoAdAvailableAction(string result)
    {

    }

    void onErrorAction(TapsellError error)
    {

    }

    void onNoNetworkAction(string result)
    {

    }

}
