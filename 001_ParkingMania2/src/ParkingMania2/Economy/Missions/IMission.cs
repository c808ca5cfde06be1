/*
 * Defines the mission contract: awards, time, expiry and damage limits, difficulty, vehicle kind,
 * MissionState, and counters for attempts, completions and best time. Each lifecycle query
 * (CanStart, CanFail, CanFinish, CanCancel, CanSpeedup) returns a CommandResult and has a matching
 * Changed event that carries one. A mission may sit under a ParentMission, with a timer for the
 * time since that parent finished, and is gated by a StartCondition expression over ICommandData.
 */
using System;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Missions
{
		public enum MissionKind
		{
				CampaignMission,
				FreerideMission,
				SharedMission,
				/// <summary>
				/// MainQuest is an alias with the same underlying value as CampaignMission, 0. The
				/// two compare equal, a switch cannot list both as case labels, and ToString of 0
				/// may print either name.
				/// </summary>
				MainQuest = CampaignMission
		}

		/// <summary>
		/// Values run from 0 to 5 in declaration order, so Open is what an unset MissionState field
		/// holds.
		/// </summary>
		public enum MissionState
		{
				Open,
				InProgress,
				Finished,
				Failed,
				Canceled,
				NotActive
		}

		public interface IMission : IEntity, IChangable<EventArgs>, IExpiring, IShowable, ITimeDependent
		{
				IAward MissionAward { get; }
				IAward ExtraAward { get; }
				float TimeLimit { get; }
				float ExpireTimeLimit { get; }
				Difficulty Difficulty { get; }
				float DamageLimit { get; }
				MissionState MissionState { get; }
				bool IsFinished { get; }
				float StartTime { get; }
				int AttemptCount { get; set; }
				int CompleteCount { get; set; }
				float BestTime { get; set; }
				DateTime FinishedTime { get; set; }
				DateTime LastFinishedTime { get; set; }
				float TimeSinceParentMissionOffset { get; set; }
				MissionKind MissionKind { get; }
				VehicleKind VehicleKind { get; }
				IMission ParentMission { get; set; }

				[ConfigData]
				MissionInfo? ConfigMissionInfo { get; set; }

				[ConfigData]
				string StartConditionExpression { get; set; }

				IExpression<ICommandData> StartCondition { get; }

				event Action<CommandResult> CanSpeedupChanged;
				event Action<IMission, ItemQuantity> OnMissionSpeedup;
				CommandResult CanSpeedup();
				void Speedup(ItemQuantity cost);

				float RemainTimeSinceParentMissionFinished { get; set; }
				event Action RemainTimeSinceParentMissionFinishedChanged;
				void UpdateTimeSinceParentMissionFinished();
				float GetTimeSinceParentMissionFinished();

				bool IsPaused { get; set; }
				bool IsSelected { get; set; }
				bool IsLocked { get; }
				event Action<bool> IsLockedChanged;
				float LifeTimeInThisState { get; }
				float PassedTime { get; }
				float RemainTime { get; }
				bool IsActive { get; }
				VehicleSaleInfo Vehicle { get; }
				Vector3g? TargetPosition { get; }

				/// <summary>
				/// Vehicle checks come in two shapes. CanStartWithVehicle returns ICommandData
				/// rather than CommandResult, and IsEnabledForVehicle accepts either a full
				/// VehicleSaleInfo or only a VehicleKind.
				/// </summary>
				ICommandData CanStartWithVehicle(VehicleSaleInfo vehicleSaleInfo);
				bool IsEnabledForVehicle(VehicleSaleInfo vehicleSaleInfo);
				bool IsEnabledForVehicle(VehicleKind vehicleKind);

				event Action<CommandResult> CanStartChanged;
				event Action<CommandResult> CanFailChanged;
				event Action<CommandResult> CanFinishChanged;
				event Action<CommandResult> CanCancelChanged;

				int MissionIndex { get; set; }
				string MissionTag { get; set; }

				CommandResult CanStart();
				CommandResult CanFail();
				CommandResult CanFinish();
				CommandResult CanCancel();

				/// <summary>
				/// The three time events use EventHandler&lt;EventArgs&gt;, so handlers get a
				/// sender. The remaining events are Action delegates whose first argument is an
				/// IMission.
				/// </summary>
				event EventHandler<EventArgs> MissionTimeout;
				event EventHandler<EventArgs> MissionTimeChanged;
				event EventHandler<EventArgs> MissionTimeInStateChanged;
				event Action<IMission, IMission> ParentMissionSwitched;
				event Action<IMission, bool> MissionFinished;
				event Action<IMission, float> MissionStarted;
				event Action<IMission, bool> IsSelectedChanged;
		}
}
