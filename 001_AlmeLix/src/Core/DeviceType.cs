/*
 * Device kinds, numbered implicitly from zero: Bluetooth 0 through ALMELIX 3.
 */
namespace AlmeLix.Core
{
    public enum DeviceType : int
    {
        Bluetooth,
        Serial,
        USB,
        ALMELIX
    }
}
