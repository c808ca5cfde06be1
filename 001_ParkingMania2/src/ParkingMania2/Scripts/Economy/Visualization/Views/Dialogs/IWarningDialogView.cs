/*
 * Warning dialog view whose content is chosen by a WarningDialogViewState; it exposes a
 * CloseButtonClicked event.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    public interface IWarningDialogView : IAbstractDialogView, ParkingMania2.Economy.Visualization.Views.IView, IDialogWindow
    {
        event Action CloseButtonClicked;

        void SetViewState(WarningDialogViewState state);
    }
}
