/*
 * Shows a vehicle with its enabled upgrades for a preview picture, using the preview variant of
 * the upgrade view. Each full field refresh also asks the view to render its preview texture
 * again. Otherwise it follows the same upgrade caching as the game and garage presenters.
 */
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Garage;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
    /// <summary>
    /// A vehicle rendered for a preview picture, with its enabled upgrades installed. The picture
    /// is rendered again whenever the vehicle or its upgrades change.
    /// </summary>
    public class VehicleObjectPreviewPresenter : AbstractVehicleObjectPresenter<IAbstractVehicleObjectPreviewView>
    {
        public VehicleObjectPreviewPresenter(IAbstractVehicleObjectPreviewView view) : base(view) { }

        protected override void Initialize(VehicleSaleInfo model, IAbstractVehicleObjectPreviewView view)
        {
            base.Initialize(model, view);
            // Enabled upgrades are gathered across all categories whenever the cache re-runs this
            // query.
            _vehicleUpgradeViews = new ViewCacheList<VehicleUpgrade, IAbstractVehicleUpgradeObjectView>(
                () => _model.UpgrageCategories.SelectMany(c => c.Upgrades).Where(u => u.IsEnabled),
                SetViewField, _view.SetVehicleUpgradeViews, null, GetOrCreateVehicleUpgradeView);
        }

        protected override void SetViewFields(VehicleSaleInfo model)
        {
            base.SetViewFields(model);
            // Runs after the base fields are set, so the rendered texture reflects the values just
            // written.
            _view.UpdatePreviewTexture();
        }

        protected override IAbstractVehicleUpgradeObjectView GetOrCreateVehicleUpgradeView(VehicleUpgrade vehicleUpgrade)
        {
            return ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeObjectPreviewView>(vehicleUpgrade);
        }
    }
}
