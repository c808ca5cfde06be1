/*
 * Dialog state for confirming that a save is applied. It fetches an IConfirmApplySaveDialogView
 * for the model from ViewFactory and keeps no event data.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class ConfirmApplySaveDialogState : DialogState
    {
        public ConfirmApplySaveDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.ConfirmApplySave, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            return ViewFactory.GetOrCreateView<IEntity, IConfirmApplySaveDialogView>(model);
        }
    }
}
