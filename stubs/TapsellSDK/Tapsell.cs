/*
 * Stands in for the Tapsell ad network's SDK: initialize, requestAd answering on the next frame with an
 * available ad (a new id), setRewardListener, and showAd, which shows nothing and on the next frame
 * finishes the ad through the reward listener as completed and not rewarded.
 */
using System;
using System.Collections;
using UnityEngine;

namespace TapsellSDK
{
    public static class Tapsell
    {
        static Action<TapsellAdFinishedResult> rewardListener;
        static TapsellRunner runner;

        public static void initialize(string key)
        {
        }

        public static void requestAd(string zoneId, bool cached, Action<TapsellResult> onAdAvailable, Action<string> onNoAdAvailable,
            Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellResult> onExpiring)
        {
            TapsellResult result = new TapsellResult();
            result.adId = Guid.NewGuid().ToString();
            Runner.StartCoroutine(NextFrame(() => onAdAvailable(result)));
        }

        public static void setRewardListener(Action<TapsellAdFinishedResult> listener)
        {
            rewardListener = listener;
        }

        public static void showAd(string adId, TapsellShowOptions showOptions)
        {
            TapsellAdFinishedResult result = new TapsellAdFinishedResult();
            result.completed = true;
            result.rewarded = false;
            Runner.StartCoroutine(NextFrame(() =>
            {
                if (rewardListener != null)
                    rewardListener(result);
            }));
        }

        static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }

        /// <summary>
        /// A hidden object kept across scenes that runs the SDK's answers.
        /// </summary>
        static TapsellRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject obj = new GameObject("Tapsell");
                    UnityEngine.Object.DontDestroyOnLoad(obj);
                    runner = obj.AddComponent<TapsellRunner>();
                }
                return runner;
            }
        }
    }

    class TapsellRunner : MonoBehaviour
    {
    }

    public class TapsellShowOptions
    {
        public const int ROTATION_LOCKED_LANDSCAPE = 2;

        public bool backDisabled;
        public bool immersiveMode;
        public int rotationMode;
        public bool showDialog;
    }

    public class TapsellResult
    {
        public string adId;
    }

    public class TapsellAdFinishedResult
    {
        public bool completed;
        public bool rewarded;
    }

    public class TapsellError
    {
    }
}
