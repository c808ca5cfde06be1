/*
 * An upgrade category list that also takes color views for skins, with every list member inherited
 * from IVehicleUpgradeCategoryListView.
 */
using ParkingMania2.Economy.Visualization.Views;
using System.Collections.Generic;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleUpgradeCategorySkinListView : IVehicleUpgradeCategoryListView, IView
    {
        void SetVehicleUpgradeColorViews(IEnumerable<IVehicleUpgradeColorView> views);
    }
}
