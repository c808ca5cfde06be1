/*
 * Tooltip dialogs are anchored to a target that supplies a screen position, and they raise an
 * event when their close button is clicked.
 */
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Geometry.Primitives;
using System;

namespace ParkingMania2.Economy.MVPFramework.View
{

    public interface ITooltipTarget
    {
        Vector3g ScreenPosition { get; }
    }

    public interface IAbstractTooltipDialogView : IAbstractDialogView
    {
        event Action CloseButtonClicked;

        void SetTarget(ITooltipTarget target);
    }

}
