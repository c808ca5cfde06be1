/*
 * Converts a player using FullSerializer data and returns the resulting player.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Core.Helpers
{
    public interface IMigration
    {
        IPlayer Migrate(IPlayer player, fsData palyerData);
    }
}
