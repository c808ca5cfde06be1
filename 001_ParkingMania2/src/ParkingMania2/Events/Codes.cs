/*
 * Event codes with explicit values 0 to 8, so the numbers stay fixed if members are reordered.
 */
namespace ParkingMania2.Events
{
    public enum Codes
    {
        Unknown = 0,
        Hide = 1,
        Show = 2,
        Prefail = 3,
        Fail = 4,
        PreComplete = 5,
        Complete = 6,
        Enter = 7,
        Exit = 8
    }
}
