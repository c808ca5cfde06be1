/*
 * Tutorial dialog view that receives a view button through SetTutorialButton; unlike the other
 * tutorial dialogs, it lacks the back-button interface.
 */
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    public interface IButtonClickTutorialDialogView : IAbstractDialogView, ParkingMania2.Economy.Visualization.Views.IView, IDialogWindow
    {
        void SetTutorialButton(IViewButton button);
    }
}
