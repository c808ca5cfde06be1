/*
 * Keeps the skin-category upgrade list in sync with its views, adding a color view for each
 * skin-type upgrade on top of the button views the generic category list presenter manages. Each
 * lifecycle override runs the base step before its own, except Uninitialize, which destroys the
 * color views before handing off to the base. The color view list is built in Initialize, rebuilt
 * in UpdateViewCache, pushed to the view in SetViewFields and cleared in Uninitialize, so those
 * calls must come in that order.
 */
using System.Collections.Generic;
using System.Linq;

using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.Presenter;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Visualization.Presenters
{
    public class VehicleUpgradeCategorySkinListPresenter : VehicleUpgradeCategoryListPresenter<VehicleUpgradeCategory, IVehicleUpgradeCategorySkinListView>, IVehicleUpgradeCategorySkinListPresenter
    {
        /// <summary>
        /// Holds one view per skin upgrade in category order. It is null before Initialize and
        /// after Uninitialize.
        /// </summary>
        private List<IVehicleUpgradeColorView> _vehicleUpgradeColorViews;

        public VehicleUpgradeCategorySkinListPresenter(IVehicleUpgradeCategorySkinListView view) : base(view)
        {
        }

        protected override void Initialize(VehicleUpgradeCategory model, IVehicleUpgradeCategorySkinListView view)
        {
            base.Initialize(model, view);

            // Skin upgrades also get a button view from base.Initialize, so each one has two views
            // of different interface types.
            _vehicleUpgradeColorViews = GetOrCreateVehicleUpgradeColorViews(model.Upgrades);
        }

        protected override void Uninitialize(VehicleUpgradeCategory model, IVehicleUpgradeCategorySkinListView view)
        {
            foreach (IVehicleUpgradeColorView vehicleSkinColorView in _vehicleUpgradeColorViews)
            {
                vehicleSkinColorView.DestroyView(false);
            }

            // Clearing the list makes any later Update or SetViewFields call fail until Initialize
            // runs again.
            _vehicleUpgradeColorViews = null;

            base.Uninitialize(model, view);
        }

        protected override void UpdateViewCache(VehicleUpgradeCategory model)
        {
            base.UpdateViewCache(model);

            UpdateVehicleUpgradeColorViews(model.Upgrades);
        }

        protected override void SetViewFields(VehicleUpgradeCategory model)
        {
            base.SetViewFields(model);

            _view.SetVehicleUpgradeColorViews(_vehicleUpgradeColorViews);
        }


        protected virtual List<IVehicleUpgradeColorView> GetOrCreateVehicleUpgradeColorViews(IEnumerable<VehicleUpgrade> vehicleUpgrades)
        {
            // Only upgrades whose UpgradeType is Skin get a color view, so a category without
            // skins yields an empty list.
            IEnumerable<VehicleUpgrade> skins = vehicleUpgrades.Where(u => u.UpgradeType == UpgradeType.Skin);
            return skins.Select(ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeColorView>).ToList();
        }

        protected virtual void UpdateVehicleUpgradeColorViews(IEnumerable<VehicleUpgrade> vehicleUpgrades)
        {
            List<IVehicleUpgradeColorView> oldViews = _vehicleUpgradeColorViews;
            List<IVehicleUpgradeColorView> newViews = GetOrCreateVehicleUpgradeColorViews(vehicleUpgrades);

            // A view survives only if the factory returns an equal instance for its upgrade. For
            // example, with old views for A, B and C and upgrades now A and C, only B's view is
            // destroyed.
            foreach (IVehicleUpgradeColorView vehicleSkinColorView in oldViews)
            {
                if (!newViews.Contains(vehicleSkinColorView))
                {
                    vehicleSkinColorView.DestroyView(false);
                }
            }

            _vehicleUpgradeColorViews = newViews;
        }
    }
}
