/*
 * Initializes Unity Ads on supported platforms and shows the default placement only when one is
 * ready. It turns the show result into a bool for the callback stored by Init.
 */
using System;
using UnityEngine.Advertisements;

public class UnityAdsManager
{

    protected event Action<bool> onAdEnded;

    public bool AdsAvailable
    {
        get
        {
            return Advertisement.IsReady();
        }
    }

    public void Init(Action<bool> OnAdEnded)
    {
        onAdEnded = OnAdEnded;

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }
    }

    public bool ShowAd()
    {
        if (AdsAvailable)
        {
            var options = new ShowOptions();
            
            options.resultCallback = OnAdsShown;

            // A null placement id plays the default placement. The true return means only that a
            // show was requested; the outcome arrives later in OnAdsShown.
            Advertisement.Show(null, options);
            return true;
        }
        return false;
    }

    private void OnAdsShown(ShowResult res)
    {
        if (onAdEnded != null)
        {
            // Only Skipped maps to false, so Finished and Failed both report true.
            onAdEnded(!(res == ShowResult.Skipped));
        }
    }
}
