// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): a request carries nothing here.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
