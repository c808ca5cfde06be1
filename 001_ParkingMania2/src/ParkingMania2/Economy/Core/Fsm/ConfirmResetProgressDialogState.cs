/*
 * Dialog state for confirming a progress reset. It fetches its view as the generic
 * IAbstractConfirmDialogView and keeps no event data.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class ConfirmResetProgressDialogState : DialogState
    {
        public ConfirmResetProgressDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.ConfirmResetProgress, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            return ViewFactory.GetOrCreateView<IEntity, IAbstractConfirmDialogView>(model);
        }
    }
}
