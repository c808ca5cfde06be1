/*
 * Level bar for a vehicle. It shows the current and max level, cards left, upgraded components out
 * of a maximum, level progress and a possible-upgrade notification, and it returns its tooltip
 * tutorial target. Count and progress changes can apply immediately or not.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
    public interface IAbstractVehicleSaleInfoLevelBarView : IView
    {
        ITooltipTutorialTarget GetVehicleLevelBarTooltipTutorialTarget();

        void SetCurrentLevel(int level);

        void SetMaxLevel(int level);

        void SetRemainCardsToNextLevel(int count);

        void SetCurrentUpgradeComponentCount(int count, bool immediate);

        void SetMaxUpgradeComponentCount(int count);

        void SetLevelProgress(float levelProgress, bool immediate);

        void SetUpgradePossibleUpgradeActive(bool active, ulong count);
    }
}
