/*
 * Declares the level bar view that is given the count of components that can be upgraded and the
 * matching level progress.
 */
namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
    public interface IVehicleSaleInfoLevelBarUpgradeView : IAbstractVehicleSaleInfoLevelBarView, Economy.Visualization.Views.IView
    {
        void SetCanUpgradeComponentCount(int count);
        void SetCanUpgradeLevelProgress(float levelProgress);
    }
}
