/*
 * Declares what a mission pack exposes: its config data, the vehicle kind it serves, an award,
 * expiry timing, selection and lock state, and its missions. Events report mission starts and
 * finishes, completion of the whole pack and changes to the removal, completion, selection and
 * lock flags.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Award;
using UnityEngine;

namespace ParkingMania2.Economy.Missions
{
    public interface IMissionPack : IEntity, IExpiring, ITimeDependent, IShowable, IChangable<EventArgs>
    {
        [ConfigData]
        MissionPackInfo MissionPackInfo { get; set; }

        VehicleKind VehicleKind { get; set; }

        event Action<bool> CanRemoveChanged;

        event Action<bool> CanCompleteChanged;

        /// <summary>
        /// Arguments are the pack, the mission that finished and the flag passed on from that
        /// mission's own finish event.
        /// </summary>
        event Action<IMissionPack, IMission, bool> MissionFinished;

        event Action<IMissionPack, IMission, float> MissionStarted;

        event Action Completed;

        event EventHandler<EventArgs> ExpireRemainTimeChanged;

        float ExpireTimeLimit { get; }

        /// <summary>
        /// In MissionPack this stays infinite until the pack is complete and then counts down
        /// toward zero.
        /// </summary>
        float ExpireRemainTime { get; }

        bool IsExpired { get; }

        float LifeTime { get; }

        IAward Award { get; set; }

        bool IsAwardApplied { get; set; }

        event Action<IMissionPack, bool> IsSelectedChanged;

        event Action<IMissionPack, bool> LockedChanged;

        event Action<IMission, IMission> SelectedMissionChanged;

        bool IsSelected { get; set; }

        bool IsLocked { get; }

        int NewCount { get; }

        bool CanRemove { get; set; }

        bool CanComplete { get; set; }

        List<IMission> Missions { get; set; }

        bool IsComplete { get; }

        IMission SelectedMission { get; set; }

        IEnumerable<IMission> AvailableMissions { get; }

        bool IsEnabledForVehicle(VehicleSaleInfo vehicleSaleInfo);

        IMission FirstAvailableMission();
        string GetRequiredVehicleId();
        int MissionsCount();
        int CompletedMissionCount();

        /// <summary>
        /// Swaps a mission for a newly generated one; MissionPack returns null when it makes no
        /// replacement.
        /// </summary>
        IMission RecreateMission(IMission mission);
    }
}
