// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): loads at once; Show records a
// line with Debug.Log, then raises OnAdClosed. One use per load, as the plugin.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;

        bool loaded = false;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded == false)
            {
                Debug.Log("ad: interstitial not loaded, nothing shown");
                return;
            }

            loaded = false;
            Debug.Log("ad: interstitial shown");
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
