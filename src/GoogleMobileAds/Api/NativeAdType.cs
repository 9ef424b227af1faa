/*
 * Native ad template kinds; only a customer-defined custom template exists.
 */
namespace GoogleMobileAds.Api
{
    // Specifies the native ad template type.
    public enum NativeAdType
    {
        CustomTemplate // Custom Built. Customer defined UX
    }
}
