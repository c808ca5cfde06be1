/*
 * Keeps a single current freeride mission and hands it out by vehicle kind. It reuses the mission
 * while it still fits, rebuilds it with its progress on restart, or generates a fresh one from a
 * slot list. The container forwards MissionStarted and MissionFinished from whichever mission is
 * current and moves its handlers on each swap, so listeners subscribe once here. Every mission it
 * builds is registered with EntityContainer.Instance and then initialized. Replaced missions are
 * uninitialized and unregistered, either at once on restart or later when the game reaches the
 * main menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using UniRx;

namespace ParkingMania2.Economy
{
	public class JobMissionContainer
	{
		private AbstractFreerideMission _mission;

		/// <summary>
		/// Slot ids per vehicle kind, picked in a cycle by the number of passed freeride missions;
		/// kinds not listed here yield no mission.
		/// </summary>
		private Dictionary<VehicleKind, List<string>> _slots = new Dictionary<VehicleKind, List<string>>()
		{
			{VehicleKind.LightWeight, new List<string>() {"slot_taxi_1_1", "slot_taxi_1_1", "slot_taxi_1_1", "slot_pizza_1"}},
			{VehicleKind.Pickup, new List<string>() {"slot_pickup_1_1", "slot_pickup_1_1", "slot_pickup_1_1", "slot_pickup_1_1", "slot_garbage_1"}},
		};

		public AbstractFreerideMission Mission
		{
			get { return _mission; }
			set { _mission = value; }
		}

		public event Action<IMission, bool> MissionFinished;
		public event Action<IMission, float> MissionStarted;

		public AbstractFreerideMission GetMission(VehicleKind vehicleKind, int freerideMissionPassed, bool restart = false)
		{
			// Reuse needs an overlapping VehicleKind flag, no attempts yet, and a complete count
			// equal to freerideMissionPassed.
			if(_mission != null && (_mission.VehicleKind & vehicleKind) != 0 && _mission.AttemptCount == 0 && _mission.CompleteCount == freerideMissionPassed)
				return _mission;

			if(_mission != null)
			{
				_mission.MissionFinished -= OnMissionFinished;
				_mission.MissionStarted -= OnMissionStarted;
			}

			if(restart)
			{
				_mission = RecreateMission(_mission) as AbstractFreerideMission;
			}
			else
			{
				var oldMission = _mission;

				if(oldMission != null)
				{
					// The old mission is torn down only when the game reaches the main menu, so it
					// stays registered until then.
					Observable.EveryUpdate()
						.TakeWhile(l => !GameInfo.IsMainMenu) //выходим из игры
						.SubscribeOnMainThread()
						.Subscribe(l => { }, () =>
						{
							TorralioLogger.WarnFormat("unregister mission type:{0} id:{1}", oldMission.MissionKind, oldMission.Id);
							if(FsmHelper.FsmInfo.SelectedMissionState.Mission == oldMission)
								FsmHelper.FsmInfo.SelectedMissionState.Mission = null;
							oldMission.Uninitialize();
							oldMission.Unregister(EntityContainer.Instance);
						});
				}

				_mission = CreateMission(vehicleKind, freerideMissionPassed) as AbstractFreerideMission;
			}

			if(_mission != null)
			{
				_mission.MissionFinished += OnMissionFinished;
				_mission.MissionStarted += OnMissionStarted;
			}

			return _mission;
		}

		private void OnMissionFinished(IMission mission, bool completed)
		{
			if(MissionFinished != null)
				MissionFinished(mission, completed);
		}

		private void OnMissionStarted(IMission mission, float time)
		{
			if(MissionStarted != null)
				MissionStarted(mission, time);
		}

		private IMission RecreateMission(IMission oldMission)
		{
			if(oldMission == null)
				return null;

			// Selection is read before teardown so that it can be moved onto the replacement.
			var isSelected = oldMission.IsSelected && FsmHelper.FsmInfo.SelectedMissionState.Mission == oldMission;

			oldMission.Uninitialize();
			oldMission.Unregister(EntityContainer.Instance);

			IMission mission = null;
			if (oldMission.ConfigMissionInfo != null)
			{
				mission = MissionPackGenerator.GenerateMission(oldMission.ConfigMissionInfo.Value, oldMission.CompleteCount);
				if(mission != null)
				{
					mission.SetId(oldMission.Id);
					mission.ConfigMissionInfo = oldMission.ConfigMissionInfo;
					mission.StartConditionExpression = oldMission.StartConditionExpression;

					mission.CompleteCount = oldMission.CompleteCount;
					mission.AttemptCount = oldMission.AttemptCount;
					mission.FinishedTime = oldMission.FinishedTime;
					mission.LastFinishedTime = oldMission.LastFinishedTime;
					mission.BestTime = oldMission.BestTime;
					mission.TimeSinceParentMissionOffset = oldMission.TimeSinceParentMissionOffset;

					mission.Register(EntityContainer.Instance);
					mission.Initialize();
				}
			}

			 // If no replacement was built, a selected old mission leaves the selection null.
			 if(isSelected)
				FsmHelper.FsmInfo.SelectedMissionState.Mission = mission;

			return mission;
		}

		private IMission CreateMission(VehicleKind vehicleKind, int freerideMissionPassed)
		{
			try
			{
				// For example, LightWeight with 5 passed gives index 5 % 4 = 1; with 3 passed it
				// gives slot_pizza_1.
				var slotId = _slots[vehicleKind].ElementAtOrDefault(freerideMissionPassed%_slots[vehicleKind].Count);

				var info = new MissionInfo
				{
					mission_id = Guid.NewGuid().ToString(),
					procedure_slot_id = slotId,
					vehicle_kind = vehicleKind.ToString(),
				};

				var mission = info.CreateMission(freerideMissionPassed);
				mission.Register(EntityContainer.Instance);
				mission.Initialize();

				return mission;
			}
			catch
			{
				return null;
			}
		}
	}
}
