/*
 * Tutorial tooltips get a visible rectangle plus an arrow position, scale and angle from a target.
 * Buttons expose such a target, a click event and an active switch, and notification buttons add a
 * second target and badge content set from a flag and a count.
 */
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.MVPFramework.View
{
    public interface ITooltipTutorialTarget
    {
        Rect2g GetVisibleRect2g();
        Vector3g GetArrowPosition();
        Vector3g GetArrowScale();
        float GetArrowAngle();
    }

    public interface IViewButton
    {
        event System.Action ButtonClicked;

        ITooltipTutorialTarget GetTooltipTutorialTarget();

        void SetActive(bool active);
    }

    public interface IViewNotificationButton : IViewButton
    {
        ITooltipTutorialTarget GetNotificationTooltipTutorialTarget();

        void SetNotificationContent(bool active, ulong count);
    }

}
