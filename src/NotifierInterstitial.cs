/// <summary>
/// Answers Core whether an interstitial can be shown now: the manager's interstitial has loaded
/// and "remove_ad" has not been bought.
/// </summary>
public static class NotifierInterstitial
{
    public static bool IsInterstitionalReady()
    {
        if (CompleteProject.Purchaser.IsAdRemoved())
        {
            return false;
        }

        GoogleAdMobManager manager = GoogleAdMobManager.GetInstance();
        return manager != null && manager.IsInterstitialLoaded();
    }
}
