/*
 * Declares the pause window: it receives the mission pack menu views, toggles the bottom panel,
 * and sets a world-space target for automatic movement, which can apply immediately.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu;
using ParkingMania2.Geometry.Primitives;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public interface IPauseGameWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
    {
        void SetMissionPackMissionMenuViews(IEnumerable<IMissionPackMissionsMenuView> views);

        void SetBottomPanelVisible(bool visible);

        void SetAutoMovingTarget(Vector3g worldPosition, bool immediate);
    }
}
