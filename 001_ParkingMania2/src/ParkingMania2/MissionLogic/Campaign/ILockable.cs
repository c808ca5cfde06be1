/*
 * An object that can be unlocked; Unlock returns a bool and the Unlocked event is raised.
 */
using System;

namespace ParkingMania2.MissionLogic.Campaign
{
    public interface ILockable
    {
        event EventHandler Unlocked;

        bool IsLocked { get; }

        bool Unlock();
    }
}
