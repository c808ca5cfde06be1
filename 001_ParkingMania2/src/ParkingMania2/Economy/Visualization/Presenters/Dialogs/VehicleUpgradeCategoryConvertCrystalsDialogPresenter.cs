using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Converts crystals for an upgrade category. A locked category converts for its vehicle's
    /// upgrade, as the category upgrade dialog checks it.
    /// </summary>
    public class VehicleUpgradeCategoryConvertCrystalsDialogPresenter : AbstractOfferConvertCrystalsDialogPresenter<VehicleComponent, IVehicleUpgradeCategoryConvertCrystalsDialogView>
    {
        public VehicleUpgradeCategoryConvertCrystalsDialogPresenter(IVehicleUpgradeCategoryConvertCrystalsDialogView view) : base(view) { }

        protected override ICommand GetBuyCommand()
        {
            return _model.IsLocked ? _model.Vehicle.GetUpgradeCommand() : _model.GetUpgradeCommand();
        }

        protected override void SetViewFields(VehicleComponent model)
        {
            base.SetViewFields(model);
            _view.SetIsLocked(model.IsLocked);
        }
    }
}
