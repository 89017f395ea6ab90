/*
 * Touch gesture kinds: tap, zoom, and presses with one to four fingers.
 */
namespace TG_TouchGesture
{
    public enum TG_ETouchGestureType
    {
        TAP,
        ZOOM,
        PRESS_1_FINGER,
        PRESS_2_FINGER,
        PRESS_3_FINGER,
        PRESS_4_FINGER,
    }
}
