/*
 * Shows the selected vehicle in the garage with its enabled upgrades installed, using the garage
 * variant of the upgrade view. It differs from the game and preview presenters only in that
 * variant and adds no events of its own.
 */
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Garage;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// The selected vehicle standing in the garage, with its enabled upgrades installed.
    /// </summary>
    public class VehicleObjectGaragePresenter : AbstractVehicleObjectPresenter<IVehicleObjectGarageView>
    {
        public VehicleObjectGaragePresenter(IVehicleObjectGarageView view) : base(view) { }

        protected override void Initialize(VehicleSaleInfo model, IVehicleObjectGarageView view)
        {
            base.Initialize(model, view);
            // Enabled upgrades are gathered across all upgrade categories each time the cache
            // re-runs the query.
            _vehicleUpgradeViews = new ViewCacheList<VehicleUpgrade, IAbstractVehicleUpgradeObjectView>(
                () => _model.UpgrageCategories.SelectMany(c => c.Upgrades).Where(u => u.IsEnabled),
                SetViewField, _view.SetVehicleUpgradeViews, null, GetOrCreateVehicleUpgradeView);
        }

        protected override IAbstractVehicleUpgradeObjectView GetOrCreateVehicleUpgradeView(VehicleUpgrade vehicleUpgrade)
        {
            // Returns the garage variant of the upgrade view for the given upgrade.
            return ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeObjectGarageView>(vehicleUpgrade);
        }
    }
}
