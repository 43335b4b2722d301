/*
 * Initializes the Vungle SDK with separate Android and iOS app ids and plays an ad only when one
 * is available. The callback given to Init receives true each time the SDK raises its ad-ended
 * event.
 */
using UnityEngine;
using System;

public class VungleAdsManager 
{
    public bool AdsAvailable
    {
        get
        {
            return Vungle.isAdvertAvailable();
        }
    }

    public void Init(Action<bool> OnAdEnded)
    {
        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", string.Empty);

        // With a null callback nothing subscribes, so the end of an ad goes unreported.
        if (OnAdEnded != null)
        {
            Vungle.onAdEndedEvent += () =>
            {
                OnAdEnded(true);
            };
        }
    }

    public bool ShowAd()
    {
        if (AdsAvailable)
        {
            Vungle.playAd(false, string.Empty, 6);
            return true;
        }
        return false;
    }
}
