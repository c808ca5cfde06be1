/*
 * Drives a mission-pack button in the mission menu that points the player at the next vehicle to
 * earn. On initialization it picks that vehicle from the garage by comparing the costs of the
 * vehicles that the mission packs require. It then pushes the vehicle's id, health, luxury bonus
 * and purchase status to the view. It listens to the pack, the player's garage and the chosen
 * vehicle, and a garage change can swap the chosen vehicle, moving the vehicle subscriptions with
 * it. A click either sends the player toward the pack that needs that vehicle or clears the
 * mission selection.
 */
using System;
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public class EarnMissionsMenuButtonPresenter : AbstractMissionsMenuButtonPresenter<IMissionPack, IEarnMissionsMenuButtonView>,
	    IEarnMissionsMenuButtonPresenter
    {
		/// <summary>
		/// Vehicle shown as the next goal, or null when no more expensive required vehicle is
		/// found. Its events are subscribed while it is held, so replacing it must go through the
		/// unsubscribe/subscribe pair as OnGarageChanged does.
		/// </summary>
		VehicleSaleInfo _nextVehicle;

		public EarnMissionsMenuButtonPresenter(IEarnMissionsMenuButtonView view)
	        : base(view)
        {
        }

		protected override void Initialize(IMissionPack model, IEarnMissionsMenuButtonView view)
        {
            base.Initialize(model, view);

			_nextVehicle = GetNextVehicle();
        }

		protected override void Uninitialize(IMissionPack model, IEarnMissionsMenuButtonView view)
        {
			_nextVehicle = null;

            base.Uninitialize(model, view);
        }

		protected override void SetViewFields(IMissionPack model)
        {
            base.SetViewFields(model);

			_view.SetViewState(GetViewSate());
			_view.SetIsLokced(GetIsLocked());
			_view.SetNextVehicleId(GetNextVehicleId());
			_view.SetNextVehicleHealthPoints(GetNextVehicleHealthPoints(), true);
			_view.SetNextVehicleBonusForLuxury(GetNextVehicleBonusForLuxury(), true);
			_view.SetCanBuyNextVehicleCommandData(GetCanBuyNextVehicleCommandData());
		}

		protected override void SubscribeEvents(IMissionPack model, IEarnMissionsMenuButtonView view)
		{
			base.SubscribeEvents(model, view);

			_model.Changed += OnChanged;
			_model.Completed += OnCompleted;
			_model.SelectedMissionChanged += OnSelectedMissionChanged;
			PlayerManager.Instance.Player.Garage.Changed += OnGarageChanged;

			SubscribeVehicleEvents(_nextVehicle);
		}

		protected override void UnsubscribeEvents(IMissionPack model, IEarnMissionsMenuButtonView view)
		{
			_model.Changed -= OnChanged;
			_model.Completed -= OnCompleted;
			_model.SelectedMissionChanged -= OnSelectedMissionChanged;
			PlayerManager.Instance.Player.Garage.Changed -= OnGarageChanged;

			UnsubscribeVehicleEvents(_nextVehicle);

			base.UnsubscribeEvents(model, view);
		}
		
		/// <summary>
		/// Maps the purchase check onto a button state. A purchasable or already bought vehicle
		/// gives WaitPurchase, a shortage gives Job, and any other status gives None, including the
		/// UnknownError returned when there is no next vehicle.
		/// </summary>
		EarnMissionsMenuButtonViewState GetViewSate()
		{
			ICommandData commandData = GetCanBuyNextVehicleCommandData();

			switch(commandData.CommandStatus)
			{
				case CommandStatus.RequiredOk:
				case CommandStatus.VehicleIsAlreadyPurchased:
					return EarnMissionsMenuButtonViewState.WaitPurchase;

				case CommandStatus.NotEnoughItems:
					return EarnMissionsMenuButtonViewState.Job;
			}

			return EarnMissionsMenuButtonViewState.None;
		}

		/// <summary>
		/// The button counts as selected when the pack has no selected mission.
		/// </summary>
		protected override bool GetIsSelected()
        {
            return _model.SelectedMission == null;
        }

		/// <summary>
		/// The button stays locked while the pack is incomplete, unless the next vehicle is already
		/// owned. With no next vehicle the status is UnknownError, so an incomplete pack stays
		/// locked.
		/// </summary>
		protected virtual bool GetIsLocked()
		{
			return !_model.IsComplete &&
				GetCanBuyNextVehicleCommandData().CommandStatus != CommandStatus.VehicleIsAlreadyPurchased;
		}

        protected override bool GetNotificationActive()
        {
            return false;
        }

        protected override ulong GetNotificationCount()
        {
            return 0;
        }

		/// <summary>
		/// Null is skipped because GetNextVehicle can return null.
		/// </summary>
		protected virtual void SubscribeVehicleEvents(VehicleSaleInfo vehicleSaleInfo)
		{
			if(vehicleSaleInfo == null)
            {
                return;
            }

			vehicleSaleInfo.CardPurchase.CanPurchaseChanged += OnNextVehicleCardPurchaseCanPurchaseChanged;
			vehicleSaleInfo.Purchased += OnNextVehiclePurchased;
			vehicleSaleInfo.HealthChanged += OnHealthChanged;
			vehicleSaleInfo.ParamsChanged += OnVehicleParamsChanged;
		}

		protected virtual void UnsubscribeVehicleEvents(VehicleSaleInfo vehicleSaleInfo)
		{
			if(vehicleSaleInfo == null)
            {
                return;
            }

			vehicleSaleInfo.CardPurchase.CanPurchaseChanged -= OnNextVehicleCardPurchaseCanPurchaseChanged;
			vehicleSaleInfo.Purchased -= OnNextVehiclePurchased;
			vehicleSaleInfo.HealthChanged -= OnHealthChanged;
			vehicleSaleInfo.ParamsChanged -= OnVehicleParamsChanged;
		}

		/// <summary>
		/// Ownership is checked before asking the card purchase, so a bought vehicle reports
		/// VehicleIsAlreadyPurchased rather than whatever CanPurchase would return.
		/// </summary>
		protected virtual ICommandData GetCanBuyNextVehicleCommandData()
		{
			return _nextVehicle != null ?
				(
					_nextVehicle.IsPurchased ?
					CommandData.GetData(CommandStatus.VehicleIsAlreadyPurchased) :
					_nextVehicle.CardPurchase.CanPurchase().CommandData
				) :
				CommandData.GetData(CommandStatus.UnknownError);
		}

		/// <summary>
		/// Collects the vehicle each mission pack requires, then drops ids not in the garage,
		/// duplicates and this pack's own vehicle. It sorts by cost and takes the cheapest vehicle
		/// costing strictly more than this pack's vehicle. Example: this pack needs a vehicle
		/// costing 100 and other packs need 50, 150 and 300, so the result is the 150 one. If this
		/// pack's vehicle is not in the garage, the last filter rejects everything and null is
		/// returned.
		/// </summary>
		protected virtual VehicleSaleInfo GetNextVehicle()
		{
			Player player = PlayerManager.Instance.Player;

			string requiredVehicleId = _model.GetRequiredVehicleId();

            VehicleSaleInfo requiredVehicle = player.Garage.GetVehicleById(requiredVehicleId);

			return player.City.GetMissionPacks()
				.Select(p => player.Garage.GetVehicleById(p.GetRequiredVehicleId()))
				.Distinct()
			    .Where(v => v != null && v != requiredVehicle)
			    .OrderBy(v => v.CarInfo.Cost)
			    .Where(v => requiredVehicle != null && requiredVehicle.CarInfo.Cost < v.CarInfo.Cost)
			    .FirstOrDefault();
		}

		protected virtual string GetNextVehicleId()
		{
			return _nextVehicle == null ? string.Empty : _nextVehicle.Id;
		}

		protected virtual long GetNextVehicleHealthPoints()
		{
			return _nextVehicle != null ? _nextVehicle.GetHealthPoints() : 0;
		}

		protected virtual long GetNextVehicleBonusForLuxury()
		{
			return _nextVehicle != null ? (long)_nextVehicle.BonusForLuxery : 0;
		}

		#region Event Handlers
		protected virtual void OnChanged(object sender, EventArgs eventArgs)
		{
			SetViewFields();
		}

		/// <summary>
		/// Completion only affects the lock flag, so only that field is refreshed.
		/// </summary>
		protected virtual void OnCompleted()
		{
			SetViewField(() => _view.SetIsLokced(GetIsLocked()));
		}

		protected virtual void OnSelectedMissionChanged(IMission newMission, IMission oldMission)
		{
			SetViewField(() => _view.SetIsSelected(GetIsSelected()));
		}
		
		/// <summary>
		/// A garage change can change which vehicle is next. The old vehicle is unsubscribed before
		/// the field is replaced, so its handlers are not left attached. When the same vehicle is
		/// still chosen, nothing is refreshed here.
		/// </summary>
		protected virtual void OnGarageChanged(object sender, EventArgs eventArgs)
		{
			VehicleSaleInfo oldNextVehicle = _nextVehicle;
			VehicleSaleInfo newNextVehicle = GetNextVehicle();
			if(newNextVehicle != oldNextVehicle)
			{
				UnsubscribeVehicleEvents(oldNextVehicle);
				SubscribeVehicleEvents(newNextVehicle);
				_nextVehicle = newNextVehicle;
				
				SetViewField(() =>
				{
					_view.SetNextVehicleId(GetNextVehicleId());
					_view.SetNextVehicleHealthPoints(GetNextVehicleHealthPoints(), true);
					_view.SetNextVehicleBonusForLuxury(GetNextVehicleBonusForLuxury(), true);
					_view.SetViewState(GetViewSate());
					_view.SetIsLokced(GetIsLocked());
					_view.SetCanBuyNextVehicleCommandData(GetCanBuyNextVehicleCommandData());
				});
			}
		}

		/// <summary>
		/// Purchase ability feeds the state, the lock flag and the command data, so all three are
		/// recomputed together.
		/// </summary>
		protected virtual void OnNextVehicleCardPurchaseCanPurchaseChanged(CommandResult commandResult)
		{
			SetViewField(() =>
			{
				_view.SetViewState(GetViewSate());
				_view.SetIsLokced(GetIsLocked());
				_view.SetCanBuyNextVehicleCommandData(GetCanBuyNextVehicleCommandData());
			});
		}

		protected virtual void OnNextVehiclePurchased(object sender, EventArgs eventArgs)
		{
			SetViewField(() =>
			{
				_view.SetViewState(GetViewSate());
				_view.SetIsLokced(GetIsLocked());
				_view.SetCanBuyNextVehicleCommandData(GetCanBuyNextVehicleCommandData());
			});
		}

		protected virtual void OnHealthChanged(VehicleSaleInfo vehicleSaleInfo, float newHealth, float oldHealth)
		{
			SetViewField(() =>
			{
				_view.SetNextVehicleHealthPoints(GetNextVehicleHealthPoints(), true);
			});
		}

		protected virtual void OnVehicleParamsChanged(object sender, Economy.MVPFramework.Events.SingleEventArgs<VehicleParameters> singleEventArgs)
		{
			SetViewField(() =>
			{
				_view.SetNextVehicleBonusForLuxury(GetNextVehicleBonusForLuxury(), true);
			});
		}
		#endregion

		#region AbstractViewHandler
		/// <summary>
		/// When the button is locked or no mission is selected, the click sets the pause window's
		/// auto-moving target to the pack whose required vehicle is the next vehicle. If that pack
		/// is locked, a purchase dialog for the vehicle is raised. Otherwise the pack is selected
		/// along with its first available mission, falling back to its last mission, or no mission
		/// if the pack is complete. In any other case the click clears the mission selection.
		/// </summary>
		protected override void OnSelectButtonClicked()
		{
			if(GetIsLocked() || GetIsSelected())
			{
				IPauseGameWindowView pauseWindowView = ViewFactory.GetView<IEntity, IPauseGameWindowView>(PlayerManager.Instance.Player);
                if(pauseWindowView != null)
				{
					IMissionPack missionPack = PlayerManager.Instance.Player.City.GetMissionPacks()
						.FirstOrDefault(p => p.GetRequiredVehicleId() == GetNextVehicleId());
					if(missionPack != null)
					{
						pauseWindowView.SetAutoMovingTarget(missionPack.MissionPackInfo.Position, false);

						if(missionPack.IsLocked)
						{
							if(_nextVehicle != null)
							{								
                                GameEventSystem.Instance.AddEvent(new Core.Fsm.ShowConfirmVehiclePurchaseDialogControlEvent(_nextVehicle.CardPurchase));
							}
						}
						else
						{
							IMission mission = null;
							if(!missionPack.IsComplete)
							{
								mission = missionPack.FirstAvailableMission() ?? missionPack.Missions.LastOrDefault();
							}

							PlayerManager.Instance.Player.City.SetSelectedMissionPack(missionPack);
							GameEventSystem.Instance.AddEvent(new Core.Fsm.MissionSelectedControlEvent(mission));
						}
					}
				}
			}
			else
			{								
				GameEventSystem.Instance.AddEvent(new Core.Fsm.MissionSelectedControlEvent(null));
			}
		}
		#endregion
	}
}
