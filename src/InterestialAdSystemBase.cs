/*
 * Base for one ad provider. The manager treats it as usable only while both the inspector switch
 * and the mask-driven systemEnabled are true.
 */
using UnityEngine;

public abstract class InterestialAdSystemBase : MonoBehaviour
{
    public string systemName;

    public bool ManualEnabled = true;

    /// <summary>
    /// Written by the manager from the saved disable mask.
    /// </summary>
    [HideInInspector]
    public bool systemEnabled = true;

    public bool IsEnabled
    {
        get
        {
            return ManualEnabled && systemEnabled;
        }
    }

    public abstract bool IsAdAvailable { get; }

    public abstract void ShowAd(System.Action<AdShowResult, string> done, string data = "");
}
