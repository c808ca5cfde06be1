/*
 * Presents the confirm dialog for buying a vehicle, where the purchase's card must be a vehicle
 * card. Initialize builds two view caches keyed by the vehicle, one for the preview clone and one
 * for the level bar, and UpdateViewCache refreshes both after the base does. SetViewFields writes
 * the vehicle's id, health, luxury bonus and unlock mission count, then hands the two cached views
 * to the dialog. Uninitialize destroys both caches before the base tears down.
 */
using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Confirms buying a vehicle through the card purchase of its vehicle card. The dialog shows
    /// the vehicle's preview, level bar, health, luxury bonus and the missions it would open.
    /// </summary>
    public class ConfirmVehiclePurchaseDialogPresenter : AbstractConfirmPurchaseDialogPresenter<CardPurchase, IConfirmVehiclePurchaseDialogView>
    {
        /// <summary>
        /// Both caches read the vehicle through GetVehicle on each update. They are null outside
        /// the span between Initialize and Uninitialize.
        /// </summary>
        protected ViewCache<VehicleSaleInfo, IVehicleObjectPreviewCloneView> _vehicleObjectPreviewView;
        protected ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarView> _vehicleSaleInfoLevelBarView;

        public ConfirmVehiclePurchaseDialogPresenter(IConfirmVehiclePurchaseDialogView view) : base(view) { }

        protected override void Initialize(CardPurchase model, IConfirmVehiclePurchaseDialogView view)
        {
            base.Initialize(model, view);
            _vehicleObjectPreviewView = new ViewCache<VehicleSaleInfo, IVehicleObjectPreviewCloneView>(GetVehicle);
            _vehicleSaleInfoLevelBarView = new ViewCache<VehicleSaleInfo, IVehicleSaleInfoLevelBarView>(GetVehicle);
        }

        protected override void Uninitialize(CardPurchase model, IConfirmVehiclePurchaseDialogView view)
        {
            // Each cache is destroyed and nulled before base.Uninitialize, while the model is
            // still attached.
            _vehicleObjectPreviewView.DestroyView();
            _vehicleObjectPreviewView = null;
            _vehicleSaleInfoLevelBarView.DestroyView();
            _vehicleSaleInfoLevelBarView = null;
            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(CardPurchase model)
        {
            base.UpdateViewCache(model);
            _vehicleObjectPreviewView.UpdateViewCache();
            _vehicleSaleInfoLevelBarView.UpdateViewCache();
        }

        protected override void SetViewFields(CardPurchase model)
        {
            base.SetViewFields(model);

            // GetVehicle casts the purchase's card to VehicleCard. A purchase of any other card
            // kind therefore throws InvalidCastException here and in the caches.
            var vehicle = GetVehicle();
            _view.SetCarId(vehicle.Id);
            _view.SetHealthPoints(vehicle.GetHealthPoints());
            _view.SetBonusForLuxury(vehicle.VehicleParams.GetCeilScaledParameter(VehicleParameterType.Luxury));
            _view.SetUnlockMissionCount(GetUnlockMissionCount(vehicle));
            _view.SetVehicleObjectPreviewView(_vehicleObjectPreviewView.View);
            _view.SetVehicleSaleInfoLevelBarView(_vehicleSaleInfoLevelBarView.View);
        }

        protected virtual VehicleSaleInfo GetVehicle()
        {
            return ((VehicleCard)_model.Card).Vehicle;
        }

        /// <summary>
        /// Missions of the packs that require this vehicle.
        /// </summary>
        protected virtual long GetUnlockMissionCount(VehicleSaleInfo vehicle)
        {
            // Walks all mission packs of the player's city, keeps those whose required vehicle id
            // equals this vehicle's id, and adds up their mission counts as long. For example,
            // packs of 5 and 7 missions give 12, and no matching pack gives 0. The count is
            // recomputed each time the fields are set.
            return PlayerManager.Instance.Player.City.GetMissionPacks()
                                .Where(p => p.GetRequiredVehicleId() == vehicle.Id)
                                .Sum(p => (long)p.MissionsCount());
        }
    }
}
