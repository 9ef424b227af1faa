/*
 * Stand-in for the Google Mobile Ads SDK's MobileAds, only what ADManager calls. Nothing is
 * contacted.
 */
namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }
}
