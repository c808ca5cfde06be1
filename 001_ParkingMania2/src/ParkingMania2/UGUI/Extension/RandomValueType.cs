/*
 * How a value is chosen, either constant or from a random range; Constant is 0.
 */
namespace ParkingMania2.UGUI.Extension
{
    public enum RandomValueType
    {
        Constant,
        RandomRange
    }
}
