/*
 * A dialog window that is also a view and can be hidden immediately.
 */
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.MVPFramework.View {

    public interface IAbstractDialogView : IDialogWindow, IView {

        void HideDialogImmediate();
    }
}
