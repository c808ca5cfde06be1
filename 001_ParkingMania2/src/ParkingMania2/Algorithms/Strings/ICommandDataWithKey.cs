/*
 * Extends campaign command data with a string key.
 */
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Algorithms.Strings
{
    public interface ICommandDataWithKey : ICommandData
    {
        string Key { get; }
    }
}
