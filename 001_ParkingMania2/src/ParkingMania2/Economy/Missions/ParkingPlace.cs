/*
 * Represents a parking spot that hosts missions and decides, for a vehicle, which marker it should
 * show. After Initialize, every mission, selected-mission-state, game-mode, game-status and
 * vehicle-selection event funnels into Change. Change recomputes State through IsNeedToBeVisible,
 * derives Visiblity and ExpireTimeLimit, then raises Changed. UpdateTime, called with a time step,
 * copies the remaining time from the mission chosen by GetActiveMission and raises
 * ExpireRemainTimeChanged when that time differs. Missions are subscribed in AddMission and
 * unsubscribed in RemoveMission, and Initialize subscriptions are undone only by Uninitialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UnityEngine;

namespace ParkingMania2.Economy.Missions
{
	/// <summary>
	/// FullSerializer attribute; members marked fsIgnore, such as State, Missions and the expiry
	/// times, are left out of serialization and rebuilt at runtime.
	/// </summary>
	[fsObject]
	public class ParkingPlace : AbstractEntity, IWorldObject, IConfigurable, IChangable<EventArgs>, ITimeDependent, IExpiring, IItemQuantityHolder
	{
		/// <summary>
		/// CanFinishCampaign lets a place act as a campaign target only when its Id starts with
		/// this prefix.
		/// </summary>
		public const string CampaignParkingPrefix = "CampaignParking";

		/// <summary>
		/// Raised before Position and Angle are overwritten, so handlers still read the old values
		/// from this object and get the new ones as arguments.
		/// </summary>
		public event Action<IWorldObject, Vector3g, float> BeforePositionChanged;

		public void SetPosition(Vector3g position, float angle)
		{
			if (this.BeforePositionChanged != null)
			{
				this.BeforePositionChanged(this, position, angle);
			}
			Position = position;
			Angle = angle;
		}

		[ConfigData]
		public Vector3g Position { get; set; }

		[fsIgnore]
		public string IconName { get; set; }

		/// <summary>
		/// X, Y and Z are read-only views of Position, recomputed on every read.
		/// </summary>
		[ConfigData]
		public float X { get { return Position.X; } }

		[ConfigData]
		public float Y { get { return Position.Y; } }

		[ConfigData]
		public float Z { get { return Position.Z; } }

		[ConfigData]
		public float Angle { get; set; }

		[ConfigData]
		public Vector3g CargoShift { get; set; }

		[ConfigData]
		public float CargoLength { get; set; }

		[ConfigData]
		public float CargoWidth { get; set; }

		/// <summary>
		/// Every constructor chains to the last one, which is the only place Missions is created,
		/// so each instance starts with an empty list and angle 0 unless one is given.
		/// </summary>
		public ParkingPlace() : this(0, 0, 0)
		{

		}

		public ParkingPlace(float x, float y, float z) : this(x, y, z, 0)
		{
		}

		public ParkingPlace(float x, float y, float z, float angle)
			: this(new Vector3g(x, y, z), angle, null)
		{
		}

		public ParkingPlace(Vector3g position)
			: this(position, 0, null)
		{
		}

		public ParkingPlace(Vector3g position, float angle, string iconName = null)
		{
			Angle = angle;
			Position = position;
			Missions = new List<IMission>();
			IconName = iconName;
		}

		public event EventHandler<EventArgs> ExpireRemainTimeChanged;

		public event Action<IEnumerable<ItemQuantityWorldObject>> ItemsArranged;
		public event Action<ItemQuantityWorldObject> ItemAttached;
		public event Action<ItemQuantityWorldObject> ItemDettached;

		/// <summary>
		/// Read through the player's city on every access, so PlayerManager.Instance.Player must
		/// already exist.
		/// </summary>
		public float ParkingDelay { get { return PlayerManager.Instance.Player.City.GlobalVariables.ParkingDelay; } }

		[fsIgnore] 
		public float ExpireRemainTime { get; protected set; }
		[fsIgnore]
		public float ExpireTimeLimit { get; protected set; }

		[fsIgnore]
		public bool HasCargoPlatform { get; set; }

		public event EventHandler<SingleEventArgs<ParkingPlaceVisibility>> VisibilityChanged;

		public bool Visible
		{
			// True for any State except None.
			get { return State != ParkingPlaceVisibility.None; }
		}

		[fsIgnore] 
		public ParkingPlaceVisibility State { get; protected set; }

		private ParkingPlaceVisibility _visibility;
		/// <summary>
		/// Listeners see this value; it equals State except for CampaignTarget, where IconName can
		/// select another value.
		/// </summary>
		public ParkingPlaceVisibility Visiblity
		{ 
			get { return _visibility; }
			protected set 
			{ 
				// VisibilityChanged fires only on an actual change, so repeated Change calls with
				// the same outcome stay silent.
				if (value != _visibility)
				{
					_visibility = value;

					if (VisibilityChanged != null)
					{
						VisibilityChanged(this, new SingleEventArgs<ParkingPlaceVisibility>(value));
					}
				}
			}
		}

		/// <summary>
		/// Checks run in priority order: all finish checks before all start checks, and within each
		/// group campaign, delivery, taxi, pickup, then garbage. For example, a place that is the
		/// start of both an open taxi mission and an open ComplexMission returns DeliveryStart
		/// because the pizza check runs first. The vehicle is only dereferenced by start checks,
		/// reached when no finish check matched and Missions is non-empty.
		/// </summary>
		public ParkingPlaceVisibility IsNeedToBeVisible(VehicleSaleInfo vehicle)
		{
			if (Missions.Any(CanFinishCampaign))
				return ParkingPlaceVisibility.CampaignTarget;

			if (Missions.Any(CanFinishPizzaMission))
				return ParkingPlaceVisibility.DeliveryDestination;

			if (Missions.Any(CanFinishTaxiMission))
				return ParkingPlaceVisibility.TaxiDestinationPlace;

			if (Missions.Any(CanFinishPickupMission))
				return ParkingPlaceVisibility.PickupDestination;

			if (Missions.Any(CanFinishGarbageMission))
				return ParkingPlaceVisibility.GarbageDestination;

			if (Missions.Any(mission => CanStartOrCanSeeCampaign(mission, vehicle)))
				return ParkingPlaceVisibility.CampaignStartPlace;

			if (Missions.Any(mission => CanStartPizzaMission(mission, vehicle)))
				return ParkingPlaceVisibility.DeliveryStart;

			if (Missions.Any(mission => CanStartTaxiMission(mission, vehicle)))
				return ParkingPlaceVisibility.TaxiStartPlace;

			if (Missions.Any(mission => CanStartPickupMission(mission, vehicle)))
				return ParkingPlaceVisibility.PickupStartPlace;

			if (Missions.Any(mission => CanStartGarbageMission(mission, vehicle)))
				return ParkingPlaceVisibility.GarbageStartPlace;

			return ParkingPlaceVisibility.None;
		}

		/// <summary>
		/// Requires an idle vehicle, a ComplexMission starting here, in state Open, whose CanStart
		/// either succeeds or fails only with NotEnoughItems, so the marker still shows when the
		/// player lacks items.
		/// </summary>
		public bool CanStartPizzaMission(IMission mission, VehicleSaleInfo vehicle)
		{
			if (vehicle.IsAnyActiveMission)
				return false;

			var complexMission = mission as ComplexMission;

			return complexMission != null
				   && complexMission.StartPlace == this
				   && (complexMission.CanStart().IsOk()
					   || complexMission.CanStart().CommandData.CommandStatus == CommandStatus.NotEnoughItems)
				   && complexMission.MissionState == MissionState.Open && IsMissionCurrentInPackOrCampaign(mission);
		}

		/// <summary>
		/// True for an active DeliveryMission whose Destination is this place.
		/// </summary>
		bool CanFinishPizzaMission(IMission testMission)
		{
			var mission = testMission as DeliveryMission;
			if (mission == null)
				return false;

			return (mission.IsActive && mission.Destination == this);
		}

		/// <summary>
		/// Requires an idle vehicle, a mission that CanSeeCampaign accepts, and the mission being
		/// enabled for this vehicle.
		/// </summary>
		public bool CanStartOrCanSeeCampaign(IMission mission, VehicleSaleInfo vehicle)
		{
			if (vehicle.IsAnyActiveMission)
				return false;

			// визибилити для видимости точки старта, после этого уже сравнения по машинам
			return CanSeeCampaign(mission) && !vehicle.IsAnyActiveMission && mission.IsEnabledForVehicle(vehicle);
		}

		/// <summary>
		/// An unfinished main quest is visible when it can start, has no parent, or has a finished
		/// parent, so a chained quest appears once its predecessor finishes even if CanStart fails.
		/// </summary>
		public bool CanSeeCampaign(IMission mission)
		{
			return mission.MissionKind == MissionKind.MainQuest &&
				   mission.IsFinished == false &&
				   (mission.CanStart().IsOk() || mission.ParentMission == null || mission.ParentMission.IsFinished == true) &&
				   IsMissionCurrentInPackOrCampaign(mission);
		}

		/// <summary>
		/// Unlike the other finish checks there is no destination comparison: the game must be in
		/// campaign, the mission active, and the Id prefixed, so every prefixed place matches any
		/// active campaign mission.
		/// </summary>
		public bool CanFinishCampaign(IMission campaignMission)
		{
			var baseCampaignMission = campaignMission as BaseCampaignMission;
			if (baseCampaignMission == null)
				return false;
			return GameInfo.InCampaign && baseCampaignMission.IsActive == true &&
				   Id.StartsWith(ParkingPlace.CampaignParkingPrefix);
		}

		bool CanFinishTaxiMission(IMission taxiMission)
		{
			var mission = taxiMission as TaxiMission;
			if (mission == null)
				return false;
			
			return (mission.IsActive && mission.Destination == this);
		}

		/// <summary>
		/// Same rules as the pizza start, including the NotEnoughItems allowance, but without a
		/// MissionState check.
		/// </summary>
		public bool CanStartTaxiMission(IMission mission, VehicleSaleInfo vehicle)
		{
			if (vehicle.IsAnyActiveMission)
				return false;

			var taxiMission = mission as TaxiMission;
			return taxiMission != null
			       && taxiMission.StartPlace == this
			       && (taxiMission.CanStart().IsOk()
			           || taxiMission.CanStart().CommandData.CommandStatus == CommandStatus.NotEnoughItems)
			       && IsMissionCurrentInPackOrCampaign(mission);
		}

		/// <summary>
		/// A busy vehicle blocks this only when the mission is not among its active missions, so
		/// the start place of a mission the vehicle already carries can stay visible; visibility
		/// itself comes from IsVisibleStartPlace.
		/// </summary>
		public bool CanStartPickupMission(IMission mission, VehicleSaleInfo vehicle)
		{
			if (vehicle.IsAnyActiveMission && !vehicle.ActiveMissions.Contains(mission))
				return false;
			
			var pickupMission = mission as PickupMission;
	
			return pickupMission != null && pickupMission.StartPlace == this &&
			       pickupMission.IsVisibleStartPlace() && IsMissionCurrentInPackOrCampaign(mission);
		}
		
		/// <summary>
		/// No IsActive test here; the mission's IsVisibleDestination decides.
		/// </summary>
		bool CanFinishPickupMission(IMission pickupMission)
		{		
			var mission = pickupMission as PickupMission;

			return mission != null && mission.Destination == this &&
			       mission.IsVisibleDestination();
		}
		
		/// <summary>
		/// Mirrors the pickup start rules for GarbageMission.
		/// </summary>
		public bool CanStartGarbageMission(IMission mission, VehicleSaleInfo vehicle)
		{
			if (vehicle.IsAnyActiveMission && !vehicle.ActiveMissions.Contains(mission))
				return false;
			
			var garbageMission = mission as GarbageMission;
			
			return garbageMission != null && garbageMission.StartPlace == this &&
				   garbageMission.IsVisibleStartPlace() && IsMissionCurrentInPackOrCampaign(mission);
		}
		
		bool CanFinishGarbageMission(IMission garbageMission)
		{		
			var mission = garbageMission as GarbageMission;
			
			return mission != null && mission.Destination == this &&
				   mission.IsVisibleDestination();
		}
		
		private bool IsMissionCurrentInPackOrCampaign(IMission mission)
		{
			return true;
		}

		/// <summary>
		/// Duplicates are ignored, so a mission is subscribed at most once; Change recomputes the
		/// marker at once.
		/// </summary>
		public void AddMission(IMission mission)
		{
			if (!Missions.Contains(mission))
			{
				Missions.Add(mission);

				mission.Changed += OnMissionChanged;
				mission.CanStartChanged += MissionOnCanStartChanged;
				mission.CanFinishChanged += MissionOnCanFinishChanged;

				Change();
			}
		}

		/// <summary>
		/// Handlers are detached only when the mission was actually in the list, so removing an
		/// absent mission does nothing.
		/// </summary>
		public void RemoveMission(IMission mission)
		{
			if (Missions.Remove(mission))
			{
				mission.CanFinishChanged -= MissionOnCanFinishChanged;
				mission.CanStartChanged -= MissionOnCanStartChanged;
				mission.Changed -= OnMissionChanged;

				Change();
			}
		}

		[fsIgnore]
		public List<IMission> Missions;

		/// <summary>
		/// Attach, detach and arrange only relay to listeners; this class keeps no item list.
		/// </summary>
		public void AttachItemQuantityWorldObject(ItemQuantityWorldObject worldObject)
		{
			if (ItemAttached != null)
				ItemAttached(worldObject);
		}

		public void DettachItemQuantityWorldObject(ItemQuantityWorldObject worldObject)
		{
			if (ItemDettached != null)
				ItemDettached(worldObject);
		}

		/// <summary>
		/// A null sequence is dropped; any other sequence is forwarded as is.
		/// </summary>
		public void ArrangeItems(IEnumerable<ItemQuantityWorldObject> items)
		{
			if (items == null)
				return;

			if (ItemsArranged != null)
				ItemsArranged(items);			
		}

		/// <summary>
		/// Global subscriptions are made only after the base class initializes; they must be
		/// matched by Uninitialize or the FSM state, GameInfo and garage keep referencing this
		/// place. PlayerManager.Instance.Player must be set.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			FsmHelper.FsmInfo.SelectedMissionState.OnActivate += OnSelectedMissionStateActivate;
			FsmHelper.FsmInfo.SelectedMissionState.OnDeactivate += OnSelectedMissionStateDeactivate;
			FsmHelper.FsmInfo.SelectedMissionState.MissionChanged += OnMissionChanged;

			GameInfo.GameModeChanged += GameInfoOnGameModeChanged;
			GameInfo.GameStatusChanged += GameInfoOnGameStatusChanged;
			PlayerManager.Instance.Player.Garage.SelectedVehicleChanged += GarageOnSelectedVehicleChanged;
			PlayerManager.Instance.Player.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;

			return true;
		}

		/// <summary>
		/// Both mission arguments are ignored; any mission switch triggers a full recompute.
		/// </summary>
		void OnMissionChanged(IMission mission, IMission mission1)
		{
			Change();
		}

		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
				return false;

			FsmHelper.FsmInfo.SelectedMissionState.OnActivate -= OnSelectedMissionStateActivate;
			FsmHelper.FsmInfo.SelectedMissionState.OnDeactivate -= OnSelectedMissionStateDeactivate;
			FsmHelper.FsmInfo.SelectedMissionState.MissionChanged -= OnMissionChanged;

			GameInfo.GameModeChanged -= GameInfoOnGameModeChanged;
			GameInfo.GameStatusChanged -= GameInfoOnGameStatusChanged;
			PlayerManager.Instance.Player.Garage.SelectedVehicleChanged -= GarageOnSelectedVehicleChanged;
			PlayerManager.Instance.Player.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;

			return true;
		}

		private void OnSelectedMissionStateActivate()
		{
			Change();
		}

		private void OnSelectedMissionStateDeactivate()
		{
			Change();
		}

		/// <summary>
		/// The two vehicle-selection handlers pass the new vehicle explicitly; every other handler
		/// lets Change fall back to PlayerManager.SelectedVehicleSaleInfo.
		/// </summary>
		private void GarageOnSelectedVehicleChanged(VehicleSaleInfo vehicleSaleInfo, EventArgs eventArgs)
		{
			Change(vehicleSaleInfo);
		}

		private void OnVehicleInfoSelectionChanged(VehicleSaleInfo newVehicleSaleInfo,
			VehicleSaleInfo oldVehicleSaleInfo)
		{
			Change(newVehicleSaleInfo);
		}

		private void GameInfoOnGameStatusChanged(GameStatus gameStatus, GameStatus oldStatus)
		{
			Change();
		}

		private void MissionOnCanFinishChanged(CommandResult commandResult)
		{
			Change();
		}

		private void MissionOnCanStartChanged(CommandResult commandResult)
		{
			Change();
		}

		private void OnMissionChanged(object sender, EventArgs eventArgs)
		{
			Change();
		}

		private void GameInfoOnGameModeChanged(GameMode gameMode, GameMode oldMode)
		{
			Change();
		}

		/// <summary>
		/// Delegates to the config, which writes its values into this place.
		/// </summary>
		public void ApplyConfig(IConfig config)
		{
			config.Update(this);
		}

		public event EventHandler<EventArgs> Changed;
		/// <summary>
		/// All overloads end in Change(EventArgs, VehicleSaleInfo); missing arguments default to
		/// EventArgs.Empty and the selected vehicle.
		/// </summary>
		public void Change()
		{
			Change(EventArgs.Empty);
		}

		public void Change(VehicleSaleInfo vehicleSaleInfo)
		{
			Change(EventArgs.Empty, vehicleSaleInfo);
		}

		public void Change(EventArgs args)
		{
			Change(args, PlayerManager.SelectedVehicleSaleInfo);
		}

		public void Change(EventArgs args, VehicleSaleInfo vehicleSaleInfo)
		{
			// State must be assigned first because GetActiveMission switches on it.
			State = IsNeedToBeVisible(vehicleSaleInfo);
			// For CampaignTarget, IconName is parsed as a ParkingPlaceVisibility name with
			// CampaignTarget passed as the default.
			Visiblity = State == ParkingPlaceVisibility.CampaignTarget ? ParseHelper.ParseEnumValue(IconName, ParkingPlaceVisibility.CampaignTarget) : State;
			// Campaign and destination states get an infinite limit; only freeride start states
			// read one from the mission.
			switch (State)
			{
				case ParkingPlaceVisibility.TaxiStartPlace:
				case ParkingPlaceVisibility.DeliveryStart:
				case ParkingPlaceVisibility.PickupStartPlace:
				case ParkingPlaceVisibility.GarbageStartPlace:
					ExpireTimeLimit = GetActiveMission().ExpireTimeLimit;
					break;
				default:
					ExpireTimeLimit = float.PositiveInfinity;
					break;
			}
			// Copying the delegate to a local before the null check keeps the call valid if a
			// handler unsubscribes in between.
			var handler = Changed;
			if (handler != null)
				handler(this, args);			
		}

		/// <summary>
		/// Unlike the ExpireTimeLimit switch, this also counts CampaignStartPlace.
		/// </summary>
		public bool IsStartPlace
		{
			get
			{
				switch (State)
				{
					case ParkingPlaceVisibility.TaxiStartPlace:
					case ParkingPlaceVisibility.DeliveryStart:
					case ParkingPlaceVisibility.CampaignStartPlace:
					case ParkingPlaceVisibility.PickupStartPlace:
                    case ParkingPlaceVisibility.GarbageStartPlace:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Includes CampaignTarget along with the four freeride destinations.
		/// </summary>
		public bool IsDestinationPlace
		{
			get
			{
				switch (State)
				{
					case ParkingPlaceVisibility.TaxiDestinationPlace:
					case ParkingPlaceVisibility.DeliveryDestination:
					case ParkingPlaceVisibility.CampaignTarget:
					case ParkingPlaceVisibility.PickupDestination:
				    case ParkingPlaceVisibility.GarbageDestination:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Re-runs the predicate matching State against the currently selected vehicle and returns
		/// the first match cast to IFreerideMission, which is null when the mission is not one.
		/// First throws if nothing matches; only PickupStartPlace uses FirstOrDefault and returns
		/// null instead. None and other states return null.
		/// </summary>
		public IFreerideMission GetActiveMission()
		{
			switch (State)
			{
				case ParkingPlaceVisibility.CampaignStartPlace:
					return Missions.First(m => CanStartOrCanSeeCampaign(m, PlayerManager.SelectedVehicleSaleInfo)) as IFreerideMission;
				case ParkingPlaceVisibility.TaxiStartPlace:
					return Missions.First(m => CanStartTaxiMission(m, PlayerManager.SelectedVehicleSaleInfo)) as IFreerideMission;
				case ParkingPlaceVisibility.PickupStartPlace:
					return Missions.FirstOrDefault(m => CanStartPickupMission(m, PlayerManager.SelectedVehicleSaleInfo)) as IFreerideMission;
				case ParkingPlaceVisibility.DeliveryStart:
					return Missions.First(m => CanStartPizzaMission(m, PlayerManager.SelectedVehicleSaleInfo)) as IFreerideMission;
				case ParkingPlaceVisibility.GarbageStartPlace:
					return Missions.First(m => CanStartGarbageMission(m, PlayerManager.SelectedVehicleSaleInfo)) as IFreerideMission;
				case ParkingPlaceVisibility.CampaignTarget:
					return Missions.First(CanFinishCampaign) as IFreerideMission;
				case ParkingPlaceVisibility.TaxiDestinationPlace:
					return Missions.First(CanFinishTaxiMission) as IFreerideMission;
				case ParkingPlaceVisibility.PickupDestination:
					return Missions.First(CanFinishPickupMission) as IFreerideMission;
				case ParkingPlaceVisibility.DeliveryDestination:
					return Missions.First(CanFinishPizzaMission) as IFreerideMission;
                case ParkingPlaceVisibility.GarbageDestination:
                    return Missions.First(CanFinishGarbageMission) as IFreerideMission;
			}
			return null;
		}

		/// <summary>
		/// Does nothing while hidden, so the last remaining time is kept.
		/// </summary>
		public void UpdateTime(float deltaTime)
		{
			if (Visible)
			{
				// Saved so the event fires only when the value actually moves.
				float prevRemainTime = ExpireRemainTime;
				// Start states read the mission's time until expiry, destination states its
				// RemainTime, and campaign states positive infinity.
				switch (State)
				{
					case ParkingPlaceVisibility.TaxiStartPlace:
					case ParkingPlaceVisibility.DeliveryStart:
					case ParkingPlaceVisibility.PickupStartPlace:
					case ParkingPlaceVisibility.GarbageStartPlace:
						ExpireRemainTime = GetActiveMission().ExpireRemainTime;
						break;
					case ParkingPlaceVisibility.TaxiDestinationPlace:
					case ParkingPlaceVisibility.DeliveryDestination:
					case ParkingPlaceVisibility.PickupDestination:
					case ParkingPlaceVisibility.GarbageDestination:
						ExpireRemainTime = GetActiveMission().RemainTime;
						break;
					default:
						ExpireRemainTime = float.PositiveInfinity;
						break;
				}
				// Equals treats two positive infinities as equal, so a place staying in a campaign
				// state raises no event on each update.
				if (!ExpireRemainTime.Equals(prevRemainTime) && ExpireRemainTimeChanged != null)
				{
					ExpireRemainTimeChanged(this, EventArgs.Empty);
				}
			}
		}
	}
}
