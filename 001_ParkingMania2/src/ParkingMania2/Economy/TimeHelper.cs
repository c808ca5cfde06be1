/*
 * Holds a shared time constant: the number of seconds in one hour.
 */
using ParkingMania2.Economy.Config;
using FullSerializer;
namespace ParkingMania2.Economy
{
    public class TimeHelper
    {
        public const int SECONDS_IN_HOUR = (3600);
    }
}
