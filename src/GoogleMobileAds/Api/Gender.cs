/*
 * Gender values an ad request can carry, with Unknown as zero.
 */
namespace GoogleMobileAds.Api
{
    // Specifies gender.
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}
