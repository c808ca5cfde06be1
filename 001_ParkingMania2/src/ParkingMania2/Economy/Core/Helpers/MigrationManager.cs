using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Core.Helpers
{
    /// <summary>
    /// Brings a loaded player up to the current save version: migration i turns version i into
    /// i + 1, so the current version is the number of migrations.
    /// </summary>
    public static class MigrationManager
    {
        private static readonly List<IMigration> Migrations = new List<IMigration>();

        public static int CurrentSaveVersion
        {
            get { return Migrations.Count; }
        }

        /// <summary>
        /// Null stays null; a save newer than the game throws MigrationHigherSaveVersionException.
        /// </summary>
        public static Player MigratePlayer(Player player, fsData playerData)
        {
            if (player == null)
                return null;

            if (player.SaveVersion > CurrentSaveVersion)
                throw new MigrationHigherSaveVersionException(player.SaveVersion, CurrentSaveVersion);

            for (int version = player.SaveVersion; version < CurrentSaveVersion; version++)
            {
                player = (Player) Migrations[version].Migrate(player, playerData);
                player.SaveVersion = version + 1;
            }
            return player;
        }
    }
}
