/*
 * Turns player, city, garage and vehicle events into sounds, on-screen messages and status
 * messages. Initialize stores the player, subscribes to money, mission start and finish, and
 * vehicle-selection events, and attaches the health handler to the vehicle already selected. It
 * also loads status message thresholds from the last successful config, if there is one, and
 * starts an analytics manager. Uninitialize removes those subscriptions in the same pattern. Each
 * mission start adds per-mission time and progress handlers, which its finish event removes again.
 * A shared StatusMessageManager turns the remaining mission time into leveled status messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;

namespace ParkingMania2.Economy
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public class PlayerEventManager : ITimeDependent
	{
		#region Consts
		public const string GarbageMessageProgressKey = "mission.garbage.progress";
		public const string PickupMessageProgressKey = "mission.pickup.progress";
		public const string PizzaMessageProgressKey = "mission.pizza.progress";
		#endregion

		#region Fields
		#region Private
		private Player _player;
		private AnalyticEventManager _analyticEventManager;
		#endregion
		#endregion

		#region Properties
		private StatusMessageManager _statusMessageManager = new StatusMessageManager();
		/// <summary>
		/// Built once when the type is first used, from the names of the sound manager's ouch
		/// clips, so GameEngine.Instance must already exist at that point.
		/// </summary>
		private static List<String> ListOfManOuchSoundsName = new List<string>(GameEngine.Instance.SoundManager.ManOuchSounds.Select(clip => clip.name));
		/// <summary>
		/// Index of the last ouch sound played, shared by all instances; -1 means none has played
		/// yet.
		/// </summary>
		private static int LastManOuchSoundIndex = -1;
		#endregion

		#region Methods
		public void Initialize(Player player)
		{
			_player = player;
			_player.AfterMoneyChanged += OnAfterMoneyChanged;
			_player.City.MissionStarted += OnMissionStarted;
			_player.City.MissionFinished += OnMissionFinished;
			_player.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;

			// No selection-change event fires for the vehicle selected before subscribing, so
			// passing it as "after" with a null "before" attaches its health handler and resets
			// the health and collision messages.
			OnVehicleInfoSelectionChanged(_player.Garage.SelectedVehicleInfo, null);

			// Status message thresholds only come from the last successful config; without it the
			// manager keeps its empty table.
			if (ConfigHelper.LastSuccessConfig != null)
			{
				_statusMessageManager.SetMessageInfos(ConfigHelper.LastSuccessConfig.status_messages);
			}

			// Event Manager.
			_analyticEventManager = new AnalyticEventManager();
			_analyticEventManager.Initialize(player);
		}

		public void Uninitialize(Player player)
		{
			// Does nothing if Initialize never ran or Uninitialize already ran.
			if (_player == null)
			{
				return;
			}

			_player.AfterMoneyChanged -= OnAfterMoneyChanged;
			_player.City.MissionStarted -= OnMissionStarted;
			_player.City.MissionFinished -= OnMissionFinished;
			_player.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;

			// Mirrors the call in Initialize: it detaches the health handler from the selected
			// vehicle while _player is still set.
			OnVehicleInfoSelectionChanged(null, _player.Garage.SelectedVehicleInfo);

			// Because _player is cleared here, the analytics manager is torn down with the player
			// argument instead.
			_player = null;

			// Analytics Event Manager.
			_analyticEventManager.Uninitialize(player);
			_analyticEventManager = null;
		}

		private void MissionPackOnCompleted(MissionPack dailyMission)
		{
		}

		private void OnAfterMoneyChanged(Int64 newMoney, Int64 oldMoney)
		{
			// For example, money going from 500 to 300 gives -200 and plays "Buy"; gains make no
			// sound.
			Int64 addMoney = newMoney - oldMoney;
			if (addMoney < 0)
			{
				GameEngine.Instance.SoundManager.PlaySound("Buy");
			}
		}

		private void OnMissionFinished(IMission mission, Boolean completed)
		{
			// Publishes the finish event, then removes every handler that OnMissionStarted added.
			// The type checks are separate ifs, so a mission matching several types has each of
			// its handlers removed.
			GameEventSystem.Instance.AddEvent(new ParkingMania2.GameEventSystem.Events.MissionFinishEvent(completed));
			mission.MissionTimeChanged -= OnMissionTimeChanged;
			if (mission is GarbageMission)
			{
				((GarbageMission) mission).DeliveredItemCountChanged -= OnGarbageMissionDeliveredItemCountChanged;
			}

			if (mission is PickupMission)
			{
				((PickupMission) mission).DeliveredItemCountChanged -= OnPickupMissionDeliveredItemCountChanged;
			}

			if (mission is ComplexMission)
			{
				((ComplexMission) mission).FinishedMissionCountChanged -= OnPizzaMissionFinishedMissionCountChanged;
			}
		}

		private void OnVehicleInfoSelectionChanged(VehicleSaleInfo after, VehicleSaleInfo before)
		{
			if (before != null)
			{
				before.HealthChanged -= OnVehicleHealthChanged;
			}

			if (after != null)
			{
				after.HealthChanged += OnVehicleHealthChanged;
			}

			// Clearing the cached texts makes the next message of these kinds publish even if its
			// text is unchanged.
			_statusMessageManager.ResetMessage(StatusMessageKind.VehicleHealth);
			_statusMessageManager.ResetMessage(StatusMessageKind.Collision);
		}


		private void OnVehicleHealthChanged(VehicleSaleInfo vehicleSaleInfo, Single newHealth, Single oldHealth)
		{
			if (GameInfo.IsInGame)
			{
				if (oldHealth > newHealth)
				{
					// The tick count is taken modulo Int32.MaxValue so the seed fits in an int.
					Random random = new Random((int) (DateTime.UtcNow.Ticks % Int32.MaxValue));
					Int32 index = random.Next(ListOfManOuchSoundsName.Count);
					// Avoids playing the same sound twice in a row by stepping to the next index,
					// wrapping around. For example, with 3 sounds, last index 2 and a drawn index
					// of 2, the result is (2+1)%3 = 0.
					LastManOuchSoundIndex = (LastManOuchSoundIndex != -1) && (LastManOuchSoundIndex == index) ? (LastManOuchSoundIndex + 1) % ListOfManOuchSoundsName.Count : index;
					GameEngine.Instance.SoundManager.PlaySound(ListOfManOuchSoundsName[LastManOuchSoundIndex]);

					// On damage the health-point difference is negative, so the number brings its
					// own minus sign; for example, points of 8 after and 10 before give "-2".
					var msg = String.Concat(vehicleSaleInfo.GetHealthPoints(newHealth) - vehicleSaleInfo.GetHealthPoints(oldHealth)," <sprite=\"ItemType\" name=\"HealthPoint\">");
					GameEventSystem.Instance.AddEvent(new WarningMessageEvent(msg));
				}
				else if (newHealth > oldHealth) // Heal
				{
					// Heals only show a message while the vehicle has an active mission; the plus
					// sign is added by hand.
					if (vehicleSaleInfo.IsAnyActiveMission)
					{
						var msg = String.Concat(" +",vehicleSaleInfo.GetHealthPoints(newHealth) - vehicleSaleInfo.GetHealthPoints(oldHealth)," <sprite=\"ItemType\" name=\"HealthPoint\">");
						GameEventSystem.Instance.AddEvent(new WarningMessageEvent(msg));
					}
				}
			}
		}

		private void OnMissionStarted(IMission mission)
		{
			// Reset so the new mission's first time status is published even if it matches the
			// last text of the previous mission.
			_statusMessageManager.ResetMessage(StatusMessageKind.MissionTime);

			mission.MissionTimeChanged += OnMissionTimeChanged;
			if (mission is GarbageMission)
			{
				// The localized start text receives the required item count as {0}.
				String message = Localization.Instance.GetLangText("mission.garbage.start");
				message = String.Format(message, ((GarbageMission) mission).RequiredItemCount);
				GameEventSystem.Instance.AddEvent(new ShowMessageEvent(message){Duration = 3f});
				((GarbageMission) mission).DeliveredItemCountChanged += OnGarbageMissionDeliveredItemCountChanged;
			}

			if (mission is PickupMission)
			{
				((PickupMission) mission).DeliveredItemCountChanged += OnPickupMissionDeliveredItemCountChanged;
			}

			if (mission is ComplexMission)
			{
				((ComplexMission) mission).FinishedMissionCountChanged += OnPizzaMissionFinishedMissionCountChanged;
			}
		}

		private void OnMissionTimeChanged(Object sender, EventArgs e)
		{
			IMission mission = sender as IMission;
			// Missions whose TimeLimit is Single.MaxValue send no level. Otherwise the level is
			// the fraction of time left; for example, 30 of 120 seconds gives 0.25.
			if (mission.TimeLimit < Single.MaxValue)
			{
				_statusMessageManager.SetLevel(StatusMessageKind.MissionTime, mission.RemainTime / mission.TimeLimit);
			}
		}

		private void OnGarbageMissionDeliveredItemCountChanged(GarbageMission mission, Int64 count)
		{
			String message = Localization.Instance.GetLangText(GarbageMessageProgressKey);
			// The progress text receives the delivered count as {0} and the required count as {1}.
			message = String.Format(message, count, mission.RequiredItemCount);
			GameEventSystem.Instance.AddEvent(new ShowMessageEvent(message));
		}

		private void OnPickupMissionDeliveredItemCountChanged(PickupMission mission, Int64 count)
		{
			String message = Localization.Instance.GetLangText(PickupMessageProgressKey);
			message = String.Format(message, count, mission.TotalItemsCount);
			GameEventSystem.Instance.AddEvent(new ShowMessageEvent(message));
		}

		private void OnPizzaMissionFinishedMissionCountChanged(ComplexMission mission, Int64 count)
		{
			String message = Localization.Instance.GetLangText(PizzaMessageProgressKey);
			// The text receives the finished mission count as {0} and the total as {1}.
			message = String.Format(message, count, mission.TotalMissionCount);
			GameEventSystem.Instance.AddEvent(new ShowMessageEvent(message));
		}

		public void UpdateTime(float deltaTime)
		{
		}
		#endregion
	}
}
