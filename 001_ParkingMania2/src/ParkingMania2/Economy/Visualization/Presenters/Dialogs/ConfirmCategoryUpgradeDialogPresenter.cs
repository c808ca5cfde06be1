/*
 * Drives the dialog that confirms an upgrade of a vehicle component, showing a card and the owning
 * vehicle's level bar. Every choice that depends on the component being locked (which card to
 * show, which upgrade check applies, which entity an offer targets) switches to the owning vehicle
 * while IsLocked is true. Two view caches exist only between Initialize and Uninitialize;
 * UpdateViewCache refreshes them and SetViewFields hands their views to the dialog. Model and view
 * events re-push fields or fire the Upgrade trigger. A confirm click raises an upgrade click
 * event, or turns a failed check into an offer dialog or a warning. When the view reports the
 * upgrade finished, the presenter may propose starting a mission.
 */
using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.Presenter;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class ConfirmCategoryUpgradeDialogPresenter :  AbstractConfirmDialogPresenter<VehicleComponent, IConfirmCategoryUpgradeDialogView>,
                                                          IConfirmCategoryUpgradeDialogPresenter
    {
        /// <summary>
        /// Card view cache whose model comes from GetCard, so it follows the same IsLocked switch
        /// as the upgrade check.
        /// </summary>
        protected ViewCache<ICard, IAbstractCardView>                         _cardView;
        /// <summary>
        /// Level bar view cache for the owning vehicle, taken from GetVehicle.
        /// </summary>
        protected ViewCache<VehicleSaleInfo, IAbstractVehicleSaleInfoLevelBarView> _vehicleSaleInfoLevelBarView;


        public ConfirmCategoryUpgradeDialogPresenter(IConfirmCategoryUpgradeDialogView view) : base(view) { }


        protected override void Initialize(VehicleComponent model, IConfirmCategoryUpgradeDialogView view)
        {
            base.Initialize(model, view);
            // The caches take the getter and factory as delegates, not their results, so they read
            // _model when they are used rather than only here.
            _cardView = new ViewCache<ICard, IAbstractCardView>(GetCard, GetOrCreateCardView);
            _vehicleSaleInfoLevelBarView = new ViewCache<VehicleSaleInfo, IAbstractVehicleSaleInfoLevelBarView>(GetVehicle, GetOrCreateVehicleSaleInfoLevelBarView);
        }


        protected override void Uninitialize(VehicleComponent model, IConfirmCategoryUpgradeDialogView view)
        {
            // Views are destroyed before the references are cleared, and base.Uninitialize runs
            // last, mirroring the order in Initialize.
            _cardView.DestroyView();
            _cardView = null;

            _vehicleSaleInfoLevelBarView.DestroyView();
            _vehicleSaleInfoLevelBarView = null;
            base.Uninitialize(model, view);
        }


        protected override void UpdateViewCache(VehicleComponent model)
        {
            base.UpdateViewCache(model);
            _cardView.UpdateViewCache();
            _vehicleSaleInfoLevelBarView.UpdateViewCache();
        }


        protected override void SetViewFields(VehicleComponent model)
        {
            base.SetViewFields(model);
            // Either view may be null, for example when GetOrCreateCardView gets a card type it
            // does not handle.
            _view.SetCardView(_cardView.View);
            _view.SetVehicleSaleInfoLevelBarView(_vehicleSaleInfoLevelBarView.View);
            _view.SetComponentType(model.ComponentType);
            _view.SetCanUpgrade(GetCanUpgradeCommandData());
            _view.SetIsLocked(model.IsLocked);
            _view.SetIsMaxLevel(model.Upgradable.IsMaxLevel);
        }


        private ICommandData GetCanUpgradeCommandData()
        {
            // A locked component can't be upgraded alone, so the vehicle's check applies; for
            // example, IsLocked true reads Vehicle.CanUpgrade() even if the component's own check
            // passes.
            return _model.IsLocked ? _model.Vehicle.CanUpgrade().CommandData : _model.CanUpgrade().CommandData;
        }


        protected override void SubscribeEvents(VehicleComponent model, IConfirmCategoryUpgradeDialogView view)
        {
            base.SubscribeEvents(model, view);
            model.Changed += OnChanged;
            model.Unlocked += OnUnlocked;
            model.CanUpgradeChanged += OnCanUpgradeChanged;
            // The vehicle's event is also needed because, for a locked component, the button state
            // comes from the vehicle's check.
            model.Vehicle.CanUpgradeChanged += OnVehicleCanUpgradeChanged;
            model.Upgradable.LevelChanged += OnLevelChanged;
            _view.UpgradeFinished += OnUpgradeFinished;
        }


        protected override void UnsubscribeEvents(VehicleComponent model, IConfirmCategoryUpgradeDialogView view)
        {
            // Detaches exactly the handlers added in SubscribeEvents, with the base call last as
            // the reverse of subscribing.
            model.Changed -= OnChanged;
            model.Unlocked -= OnUnlocked;
            model.CanUpgradeChanged -= OnCanUpgradeChanged;
            model.Vehicle.CanUpgradeChanged -= OnVehicleCanUpgradeChanged;
            model.Upgradable.LevelChanged -= OnLevelChanged;
            _view.UpgradeFinished -= OnUpgradeFinished;
            base.UnsubscribeEvents(model, view);
        }


        protected virtual ICard GetCard()
        {
            // Uses the same IsLocked switch as GetCanUpgradeCommandData, so the card shown is the
            // one the upgrade check refers to.
            return _model.IsLocked ? _model.Vehicle.CardPurchase.Card : _model.CardPurchase.Card;
        }


        protected virtual VehicleSaleInfo GetVehicle()
        {
            return _model.Vehicle;
        }


        /// <summary>
        /// Left empty; the confirm logic lives in the OnConfirmButtonClicked override below.
        /// </summary>
        protected override void CloseButtonClicked()
        {
        }


        protected override void ConfirmButtonClicked()
        {
        }


        protected IAbstractCardView GetOrCreateCardView(ICard model)
        {
            // The view type is picked from the card's runtime type; any other card type gets null
            // and so no card view.
            if(model is VehicleUpgradeCard)
            {
                return ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeCardUpgradeView>(model);
            }
            if(model is VehicleCard)
            {
                return ViewFactory.GetOrCreateView<IEntity, IVehicleSaleInfoCardUpgradeView>(model);
            }
            return null;
        }


        protected IAbstractVehicleSaleInfoLevelBarView GetOrCreateVehicleSaleInfoLevelBarView(VehicleSaleInfo model)
        {
            return ViewFactory.GetOrCreateView<IEntity, IVehicleSaleInfoLevelBarUpgradeView>(model);
        }


        protected virtual bool CanShowConfirmGoToMapDialogView()
        {
            // The mission search comes last, so && skips walking the city's missions unless every
            // cheaper condition already holds.
            return _view.IsViewActive && FsmHelper.FsmInfo.GarageUpgradesWindowState.IsActive && FsmHelper.FsmInfo.GarageUpgradesWindowState.CanShowConfirmGoToMapDialogView && GetFirstAvailableCanStartMission() != null;
        }


        protected virtual void ShowConfirmGoToMapDialogView(Economy.Missions.IMission mission)
        {
            GameEventSystem.Instance.AddEvent(new ShowConfirmStartMissionDialogControlEvent(mission));
            // Clearing the flag makes the prompt appear once until something sets it back to true.
            FsmHelper.FsmInfo.GarageUpgradesWindowState.CanShowConfirmGoToMapDialogView = false;
        }


        protected virtual Economy.Missions.IMission GetFirstAvailableCanStartMission()
        {
            City city = PlayerManager.Instance.Player.City;
            VehicleSaleInfo vehicleSaleInfo = _model.Vehicle;

            // Keeps the states whose key shares at least one bit with the vehicle's kind flags
            // (key 0b0110 matches kind 0b0010, key 0b0001 does not). It then takes each pack's
            // first available mission; OfType also drops nulls and non-AbstractMission values. The
            // result is the first mission with a start command that this vehicle can start, or
            // null.
            return city.States.Where(pair => (pair.Key & vehicleSaleInfo.VehicleKind) != 0)
                              .SelectMany(pair => pair.Value.MissionPacks)
                              .Select(pack => pack.FirstAvailableMission()).OfType<Economy.Missions.AbstractMission>()
                              .FirstOrDefault(mission => mission.StartCommand != null && mission.CanStartWithVehicle(vehicleSaleInfo).IsOk());
        }


        protected virtual void OnChanged(object sender, System.EventArgs eventArgs)
        {
            SetViewFields();
        }


        protected virtual void OnCanUpgradeChanged(CommandResult commandResult)
        {
            // The passed result is ignored and the data recomputed, because the value shown
            // depends on IsLocked, not on which model raised the event.
            SetViewField(() => _view.SetCanUpgrade(GetCanUpgradeCommandData()));
        }


        protected virtual void OnVehicleCanUpgradeChanged(CommandResult commandResult)
        {
            SetViewField(() => _view.SetCanUpgrade(GetCanUpgradeCommandData()));
        }


        protected virtual void OnUnlocked(object sender, System.EventArgs eventArgs)
        {
            SetViewFields();
            // All fields are refreshed first, so the Upgrade trigger plays against the now
            // unlocked state.
            SetViewField(() => _view.SetTrigger(ConfirmCategoryUpgradeDialogViewTrigger.Upgrade));
        }


        protected virtual void OnLevelChanged(int level)
        {
            SetViewField(() =>
                         {
                             _view.SetIsMaxLevel(_model.Upgradable.IsMaxLevel);
                             if(_cardView.View != null)
                             {
                                 // Setting StorePurchased and then None lets the card receive the
                                 // purchased state and still end in its neutral state.
                                 _cardView.View.SetCardViewState(CardViewState.StorePurchased);
                                 _cardView.View.SetCardViewState(CardViewState.None);
                             }
                             _view.SetTrigger(ConfirmCategoryUpgradeDialogViewTrigger.Upgrade);
                         });
        }


        protected virtual void OnUpgradeFinished()
        {
            if(CanShowConfirmGoToMapDialogView())
            {
                // The mission is looked up again here, not reused from the check above.
                ShowConfirmGoToMapDialogView(GetFirstAvailableCanStartMission());
            }
        }


        protected override void OnConfirmButtonClicked()
        {
            // The check is recomputed at click time rather than taken from what the view last
            // showed.
            ICommandData commandData = GetCanUpgradeCommandData();
            if(commandData.IsOk())
            {
                GameEventSystem.Instance.AddEvent(new ConfirmCategoryUpgradeButtonClick(_model));
            }
            else
            {
                switch(commandData.CommandStatus)
                {
                    case CommandStatus.NotEnoughItems:
                        // For this status the data is read as ItemQuantityCommandData to learn
                        // which item ran short.
                        ItemQuantityCommandData cmd = (ItemQuantityCommandData)commandData;
                        switch(cmd.ItemType)
                        {
                            // Short on money leads to an offer to convert crystals, short on
                            // crystals to an offer to buy them; item types not listed raise no
                            // event.
                            case Economy.Items.ItemType.Money:
                                GameEventSystem.Instance.AddEvent(new ShowOfferConvertCrystalsDialogControlEvent(_model));
                                break;
                            case Economy.Items.ItemType.Crystal:
                                // The offer targets the same entity as the failed check, which is
                                // the vehicle when the component is locked.
                                GameEventSystem.Instance.AddEvent(new ShowOfferBuyCrystalsDialogControlEvent(_model.IsLocked ? (IEntity)_model.Vehicle : _model));
                                break;
                            case Economy.Items.ItemType.Cards:
                            case Economy.Items.ItemType.RepairSmall:
                            case Economy.Items.ItemType.RepairMiddle:
                            case Economy.Items.ItemType.RepairLarge:
                                GameEventSystem.Instance.AddEvent(new ShowOfferBuyCardsDialogControlEvent(_model.IsLocked ? (IEntity)_model.Vehicle : _model));
                                break;
                        }
                        break;
                    default:
                        // Any other failure shows a warning whose text key is built from the
                        // command data.
                        GameEventSystem.Instance.AddEvent(new WarningMessageEvent(DialogsKeyBuilder.BuildConfirmCategoryUpgradeButtonKey(commandData)));
                        break;
                }
            }
        }
    }
}
