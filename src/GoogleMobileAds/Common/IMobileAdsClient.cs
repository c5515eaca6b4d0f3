/*
 * Hooks for initializing mobile ads with an app ID and setting app audio behavior.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
