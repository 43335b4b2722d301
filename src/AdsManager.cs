/*
 * Puts two ad providers behind one availability check and one show call. It tries the
 * Vungle-backed manager first and falls back to Unity Ads when that one cannot play. Both report
 * the end of an ad through AdEnded, which forwards the result to OnAdEnded subscribers.
 */
using UnityEngine;
using System;

public class AdsManager : ICoreManager
{

    public event Action<bool> OnAdEnded;

    protected bool initialized;

    protected VungleAdsManager vungle = new VungleAdsManager();
    protected UnityAdsManager unityAds = new UnityAdsManager();

    public bool IsAdsAvailable
    {
        get
        {
            return (vungle.AdsAvailable || unityAds.AdsAvailable);
        }
    }

    public bool Init()
    {
        // A repeated Init returns early, so neither provider is initialized twice.
        if (initialized)
        {
            return true;
        }

        vungle.Init(AdEnded);
        unityAds.Init(AdEnded);

        initialized = true;
        return true;
    }

    private void AdEnded(bool res)
    {
        if (OnAdEnded != null)
        {
            OnAdEnded(res);
        }
    }

    public void ShowAvailableAd()
    {
        if (!vungle.ShowAd())
        {
            unityAds.ShowAd();
        }
    }
}
