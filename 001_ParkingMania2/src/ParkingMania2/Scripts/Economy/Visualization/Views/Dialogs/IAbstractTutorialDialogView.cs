/*
 * Base tutorial dialog view that joins the dialog, back-button and window view interfaces and adds
 * a NextButtonClicked event.
 */
using ParkingMania2.Economy.MVPFramework.View;
using System;

namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    public interface IAbstractTutorialDialogView : IAbstractDialogView, IAndroidBackButtonProcessView, ParkingMania2.Economy.Visualization.Views.IView, IDialogWindow
    {
        event Action NextButtonClicked;
    }
}
