/*
 * Handles the dialog telling the player that a freeride mission's required vehicle needs upgrades
 * first. Initialize reads the required car id from the mission config, builds a level bar cache
 * for that vehicle and sends the mission's start check to the view once. Later updates only
 * refresh and re-send the level bar view. Confirming raises the event that opens garage upgrades.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.Presenter;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class ConfirmGoToGarageUpgradesDialogPresenter : AbstractConfirmDialogPresenter<IFreerideMission, IConfirmGoToGarageUpgradesDialogView>, IConfirmGoToGarageUpgradesDialogPresenter
    {
        /// <summary>
        /// Exists only between Initialize and Uninitialize, which creates it and sets it back to
        /// null.
        /// </summary>
        private ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarRequirementView> _vehicleSaleInfoLevelBarView;


        public ConfirmGoToGarageUpgradesDialogPresenter(IConfirmGoToGarageUpgradesDialogView view) : base(view) { }


        protected override void Initialize(IFreerideMission model, IConfirmGoToGarageUpgradesDialogView view)
        {
            base.Initialize(model, view);
            // ConfigMissionInfo is nullable; without it the id is an empty string and the garage
            // is queried with that.
            string vehicleId = model.ConfigMissionInfo == null? string.Empty : model.ConfigMissionInfo.Value.RequiredCarId;
            // The lambda captures vehicleId and asks the garage for the vehicle whenever the cache
            // calls it; no view factory is passed.
            _vehicleSaleInfoLevelBarView = new ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarRequirementView>(() => PlayerManager.Instance.Player.Garage.GetVehicleById(vehicleId), null);
            // The start requirement is set only here, not in SetViewFields, so it reflects the
            // mission's state at Initialize.
            view.SetRequiredVehicleComponentUpgradedCondition(model.CanStart().CommandData, vehicleId);
        }


        protected override void Uninitialize(IFreerideMission model, IConfirmGoToGarageUpgradesDialogView view)
        {
            _vehicleSaleInfoLevelBarView.DestroyView();
            _vehicleSaleInfoLevelBarView = null;
            base.Uninitialize(model, view);
        }


        protected override void UpdateViewCache(IFreerideMission model)
        {
            base.UpdateViewCache(model);
            _vehicleSaleInfoLevelBarView.UpdateViewCache();
        }


        protected override void SetViewFields(IFreerideMission model)
        {
            base.SetViewFields(model);
            _view.SetVehicleSaleInfoLevelBarView(_vehicleSaleInfoLevelBarView.View);
        }


        protected override void CloseButtonClicked()
        {
        }


        protected override void ConfirmButtonClicked()
        {
            // Only raises the event; closing the dialog is not done here.
            GameEventSystem.Instance.AddEvent(new GarageUpgradesButtonClickEvent());
        }
    }
}
