/*
 * A dialog with a type, a visibility flag, show and hide calls, and an event carrying a bool when
 * its active state changes.
 */
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Visualization.Views;
using System;

namespace ParkingMania2.Economy.MVPFramework.View {

    public interface IDialogWindow {
        DialogType DialogType { get; set; }

        bool Visible { get; }

        event EventHandler<SingleEventArgs<bool>> ActiveChanged;

        void ShowDialog();

        void HideDialog();
    }
}
