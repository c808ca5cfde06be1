/*
 * Outcome of showing an ad; InProgress has value 0 and is the default.
 */
namespace ParkingMania2.Engine
{
    public enum AdsShowResult
    {
        InProgress,

        Finished,

        Skipped,

        Failed
    }
}
