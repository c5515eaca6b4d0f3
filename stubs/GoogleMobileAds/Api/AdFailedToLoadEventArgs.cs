// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): named by IAdLoaderClient;
// no members are called.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
