/*
 * Ad placement positions on screen, ordinals zero to six in declared order.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    };
}
