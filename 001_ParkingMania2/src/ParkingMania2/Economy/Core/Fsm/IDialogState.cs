/*
 * A state that owns a dialog view: it creates the view, sets the view's model, and destroys it
 * either immediately or not.
 */
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public interface IDialogState : IState, IProcessEventState
    {
        IAbstractDialogView DialogView { get; }

        DialogType DialogType { get; }

        void CreateDialogView();

        void SetModel(IEntity model);

        void DestroyDialogView(bool immediate);
    }
}
