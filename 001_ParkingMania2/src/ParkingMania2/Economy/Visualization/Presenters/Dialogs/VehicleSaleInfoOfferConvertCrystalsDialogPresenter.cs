/*
 * Supplies the crystal conversion base with the buy command for a vehicle and adds the vehicle's
 * id to the view's fields.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Converts crystals for a vehicle's upgrade, or for its purchase while it is not purchased.
    /// </summary>
    public class VehicleSaleInfoOfferConvertCrystalsDialogPresenter : AbstractOfferConvertCrystalsDialogPresenter<VehicleSaleInfo, IVehicleSaleInfoOfferConvertCrystalsDialogView>
    {
        public VehicleSaleInfoOfferConvertCrystalsDialogPresenter(IVehicleSaleInfoOfferConvertCrystalsDialogView view) : base(view) { }

        protected override ICommand GetBuyCommand()
        {
            // The choice is made anew on each call. A purchased vehicle gets its upgrade command,
            // and one not yet purchased gets the purchase command of its card purchase.
            return _model.IsPurchased ? _model.GetUpgradeCommand() : _model.CardPurchase.GetPurchaseCommand();
        }

        protected override void SetViewFields(VehicleSaleInfo model)
        {
            base.SetViewFields(model);
            _view.SetCardId(model.Id);
        }
    }
}
