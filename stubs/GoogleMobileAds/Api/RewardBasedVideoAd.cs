// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): loads at once; Show records a
// line with Debug.Log, then raises OnAdRewarded and OnAdClosed (a shown ad always rewards).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        bool loaded = false;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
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
                Debug.Log("ad: rewarded not loaded, nothing shown");
                return;
            }

            loaded = false;
            Debug.Log("ad: rewarded shown");
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward());
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
