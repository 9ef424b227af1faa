/*
 * Screen anchors for placing an ad over the app: top, bottom, the four corners, or the center.
 */
namespace GoogleMobileAds.Api
{
    // Specifies the position of the ad over the application.
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6
    }
}
