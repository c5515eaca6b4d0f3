// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): loads at once, and
// Show/Hide record a line with Debug.Log.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Debug.Log("ad: banner shown");
        }

        public void Hide()
        {
            Debug.Log("ad: banner hidden");
        }
    }
}
