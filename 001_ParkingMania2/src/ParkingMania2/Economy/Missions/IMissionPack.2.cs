using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Persistance;

namespace ParkingMania2.Economy.Missions
{
		/// <summary>
		/// A pack groups missions and tracks selection, locking, completion and removal for the
		/// whole group.
		/// </summary>
		public interface IMissionPack : IEntity, IExpiring, ITimeDependent, IShowable, IChangable<EventArgs>
		{
				event Action Completed;
				event Action<bool> CanCompleteChanged;
				event Action<bool> CanRemoveChanged;
				event Action<IMissionPack, IMission, bool> MissionFinished;
				event Action<IMissionPack, IMission, float> MissionStarted;
				event Action<IMissionPack, bool> IsSelectedChanged;
				event Action<IMissionPack, bool> LockedChanged;
				event Action<IMission, IMission> SelectedMissionChanged;
				int NewCount { get; }
				bool IsEnabledForVehicle(VehicleSaleInfo vehicleSaleInfo);
				VehicleKind VehicleKind { get; }
				List<IMission> Missions { get; }
				bool CanComplete { get; }
				bool CanRemove { get; }
				bool IsComplete { get; }
				bool IsSelected { get; set; }
				bool IsLocked { get; }
				IEnumerable<IMission> AvailableMissions { get; }
				MissionPackInfo MissionPackInfo { get; set; }
				IMission FirstAvailableMission();
				IMission SelectedMission { get; }
				string GetRequiredVehicleId();
				int MissionsCount();
				int CompletedMissionCount();

				/// <summary>
				/// Returns a replacement for the given mission; callers should use the returned
				/// instance from then on.
				/// </summary>
				IMission RecreateMission(IMission mission);
		}
}
