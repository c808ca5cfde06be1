/*
 * Declares the level bar view that is given the remaining upgrade component count and the
 * remaining level progress.
 */
namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
    public interface IVehicleSaleInfoLevelBarRequirementView : IAbstractVehicleSaleInfoLevelBarView, Economy.Visualization.Views.IView
    {
        void SetRemainUpgradeComponentCount(int count);
        void SetRemainLevelProgress(float levelProgress);
    }
}
