// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): the reward event's args;
// no members are read.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }
}
