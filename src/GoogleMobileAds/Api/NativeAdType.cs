/*
 * Native ad kinds; only the custom template kind is declared.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
