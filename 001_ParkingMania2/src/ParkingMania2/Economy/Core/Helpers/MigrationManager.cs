using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Core.Helpers
{
    /// <summary>
    /// Checks a loaded player against the save version this game writes
    /// (AmazonMobileAnalytics.CurrentSaveVersion, stamped on every save). No migration (IMigration)
    /// is needed up to it.
    /// </summary>
    public static class MigrationManager
    {
        /// <summary>
        /// Null stays null when nothing is stored; stored data that gave no player throws, and a save
        /// newer than the game throws MigrationHigherSaveVersionException.
        /// </summary>
        public static Player MigratePlayer(Player player, fsData playerData)
        {
            if (player == null && !playerData.IsNull)
                throw new System.FormatException("The stored player cannot be read");
            if (player != null && player.SaveVersion > AmazonMobileAnalytics.CurrentSaveVersion)
                throw new MigrationHigherSaveVersionException(player.SaveVersion, AmazonMobileAnalytics.CurrentSaveVersion);

            return player;
        }
    }
}
