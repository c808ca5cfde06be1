using System;

namespace ParkingMania2.Economy.Core.Helpers
{
    /// <summary>
    /// The save was written by a newer game version than this one.
    /// </summary>
    public class MigrationHigherSaveVersionException : Exception
    {
        public MigrationHigherSaveVersionException(int saveVersion, int currentVersion)
            : base(string.Format("save version {0} is higher than the game's {1}", saveVersion, currentVersion))
        {
        }
    }
}
