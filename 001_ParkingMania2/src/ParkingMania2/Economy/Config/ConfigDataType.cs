/*
 * Separates configuration data from translation data, with the values zero and one.
 */
namespace ParkingMania2.Economy.Config
{
    public enum ConfigDataType
    {
        Config = 0,
        Translation = 1
    }
}
