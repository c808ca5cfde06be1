/*
 * Vehicle sale top panel view: it takes health and luxury bonus (each with an immediate flag), a
 * car id, a broken state and a level bar view, and returns a tooltip tutorial target.
 */
namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
    public interface IVehicleSaleInfoTopPanelView : Economy.Visualization.Views.IView
    {
        Economy.MVPFramework.View.ITooltipTutorialTarget GetVehicleLevelBarTooltipTutorialTarget();

        void SetHealthPoints(long healthPoints, bool immediate);

        void SetBonusForLuxury(long bonusForLuxury, bool immediate);

        void SetCarId(string carId);

        void SetIsBroken(bool isBroken);

        void SetVehicleSaleInfoLevelBarView(IVehicleSaleInfoLevelBarTopPanelView view);
    }
}
