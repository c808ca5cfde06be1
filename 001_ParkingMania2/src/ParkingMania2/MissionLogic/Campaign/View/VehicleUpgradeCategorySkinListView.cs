/*
 * Upgrade category list for skins. It extends the base list with a second root that holds color
 * views and creates a VehicleUpgradeCategorySkinListPresenter instead. Buying, scrolling and the
 * use-random toggle come from VehicleUpgradeCategoryListView.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Widgets.Garage;
using UnityEngine;
using UnityEngine.UI;
using Space = ParkingMania2.Geometry.Primitives.Space;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public class VehicleUpgradeCategorySkinListView : VehicleUpgradeCategoryListView, IVehicleUpgradeCategorySkinListView
    {
        [SerializeField]
        private Transform _vehicleUpgradeColorViewsRoot;

        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleUpgradeCategorySkinListPresenter(this);
        }

        /// <summary>
        /// Parents the color views' transforms under their own root. Each view must derive from
        /// AbstractView for the cast.
        /// </summary>
        public void SetVehicleUpgradeColorViews(IEnumerable<IVehicleUpgradeColorView> views)
        {
            _vehicleUpgradeColorViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
        }
    }
}
