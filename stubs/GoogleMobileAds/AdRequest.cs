/*
 * Stand-in for the Google Mobile Ads SDK's AdRequest and its Builder, only what ADManager calls:
 * a request carries nothing.
 */
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
