/*
 * Wheel control modes; Slider is 0 and so is the default value.
 */
namespace ParkingMania2.Settings
{
    public enum EnumControlTypeControlWheel
    {
        Slider,
        Rotate,
        Accelerometer
    }
}
