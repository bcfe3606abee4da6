// Stands in for the ad network and the app store behind AdsManager. Nothing is shown or sold: the
// store answers unpaid unless a test's own code sets answersPaid, and a rewarded video always
// plays to its end.
using System;
using UnityEngine;

public enum RewardType
{
    Cash
}

public enum RewardVideoResults
{
    Completed,
    Skipped,
    Failed
}

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;
    /// <summary>
    /// False: every purchase answers unpaid. Only a test's own code sets it.
    /// </summary>
    public bool answersPaid;
    public event Action<bool, string> OnItemPurchased;
    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    void Awake()
    {
        Instance = this;
    }

    public void ShowBanner()
    {
        if (PlayerPrefs.GetString("RemoveAds") != "true")
        {
            Debug.Log("Ads: banner shown");
        }
    }

    public void ShowConsentPopup() => Debug.Log("Ads: consent form shown");
    public void PurchaseProduct(string sku) => OnItemPurchased?.Invoke(answersPaid, sku);
    public bool hasUnityAds_RewardedVideo() => true;
    public void ShowUnityAds_RewardedVideo(RewardType type, int value) => OnRewardedVideoCallBack?.Invoke(RewardVideoResults.Completed, type, value);
}
