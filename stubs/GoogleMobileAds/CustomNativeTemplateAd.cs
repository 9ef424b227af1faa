/*
 * Stand-in for the Google Mobile Ads SDK's CustomNativeTemplateAd: named by
 * CustomNativeEventArgs, never made.
 */
namespace GoogleMobileAds.Api
{
    public class CustomNativeTemplateAd
    {
    }
}
