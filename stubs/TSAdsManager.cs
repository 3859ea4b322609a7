// Stand-in for the ad service, which can't be had here. There is no ad network, so a rewarded ad
// counts as watched to its end at once and onRewardedAdsFinish is raised.
using System;
using UnityEngine;

public class TSAdsManager : MonoBehaviour
{
    public static TSAdsManager singleton { get; private set; }

    public event Action onRewardedAdsFinish;

    void Awake()
    {
        singleton = this;
    }

    public void ShowRewardedAds()
    {
        Debug.Log("Rewarded ad watched");
        if (onRewardedAdsFinish != null) onRewardedAdsFinish();
    }
}
