/*
 * Fronts several ad providers. ShowAd picks the first enabled provider with an ad ready and routes
 * its finish through _AdDone to the caller's callback and then to OnAdCompleted. Providers are
 * switched off by a bit mask saved in PlayerPrefs, where a set flag i disables adSystems[i]. A
 * running flag is kept through PlayerData while an ad is on screen.
 */
using UnityEngine;

public class InterestialAdManager : MonoBehaviour
{
    private static InterestialAdManager _instance;

    public bool isTestMode;

    public InterestialAdSystemBase[] adSystems;

    bool inited;

    BitwiseFlag flags = new BitwiseFlag();

    public static InterestialAdManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // The first instance becomes the singleton; later ones never replace it.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// True as soon as any provider is both enabled and ready. ShowAd scans in the same order, so
    /// lower array indexes take priority.
    /// </summary>
    public bool IsAdAvailable
    {
        get
        {
            for (int i = 0; i < adSystems.Length; i++)
            {
                if (adSystems[i].IsEnabled)
                {
                    if (adSystems[i].IsAdAvailable)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    void Start()
    {
        // Reapplies the saved mask at start; the default 0 leaves every provider enabled.
        _SetDisabledSystems(PlayerPrefs.GetInt("adsdisbled", 0));
    }

    public void SetDisabledSystems(int number)
    {
        PlayerPrefs.SetInt("adsdisbled", number);
        _SetDisabledSystems(number);
    }
    void _SetDisabledSystems(int number)
    {
        BitwiseFlag flags = BitwiseFlag.FromInt(number);
        for (int i = 0; i < adSystems.Length; i++)
        {
            // This sets only the mask half of a provider's switch; its ManualEnabled must also be
            // true.
            adSystems[i].systemEnabled = !flags[i];
        }

    }

    /// <summary>
    /// Kept as 1 or 0 under key IAOR. It is set before an ad is shown and cleared in _AdDone.
    /// </summary>
    public bool IsAdOnRunning
    {
        get
        {
            return (PlayerData.GetInt("IAOR", 0) == 1);
        }
        set
        {
            if (value)
            {
                PlayerData.SetInt("IAOR", 1);
            }
            else
            {
                PlayerData.SetInt("IAOR", 0);
            }
        }
    }
    /// <summary>
    /// Only the latest caller's callback is held, so a second ShowAd before the first ad ends
    /// replaces it.
    /// </summary>
    System.Action<AdShowResult, string> doneMethod;
    public void ShowAd(System.Action<AdShowResult, string> doneMethod, string data = "")
    {
        if (IsAdAvailable)
        {
            for (int i = 0; i < adSystems.Length; i++)
            {
                if (adSystems[i].IsEnabled)
                    if (adSystems[i].IsAdAvailable)
                    {
                        // Stored before the provider is called so that _AdDone can reach it.
                        this.doneMethod = doneMethod;
                        IsAdOnRunning = true;
                        adSystems[i].ShowAd(_AdDone, data);
                        return;
                    }
            }
        }
        else
        {
            Debug.Log("Ad not available");
            if (doneMethod != null)
            {
                // When nothing is ready, the caller hears Failed at once with an empty system name
                // and the running flag is never set.
                doneMethod(AdShowResult.Failed, string.Empty);
            }
        }
    }


    public event System.Action<AdShowResult, string> OnAdCompleted;
    /// <summary>
    /// Clears the running flag first, then notifies the caller, then event subscribers.
    /// </summary>
    void _AdDone(AdShowResult result, string systemName)
    {
        IsAdOnRunning = false;
        if (doneMethod != null)
        {
            doneMethod(result, systemName);
        }
        if (OnAdCompleted != null)
        {
            OnAdCompleted(result, systemName);
        }
    }
}
