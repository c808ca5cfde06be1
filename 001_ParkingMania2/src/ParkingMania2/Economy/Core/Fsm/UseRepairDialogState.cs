/*
 * Dialog state for the use-repair dialog; it reuses or creates the dialog's view for the model
 * entity that CreateView receives.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class UseRepairDialogState : DialogState
    {
        public UseRepairDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.UseRepair, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            // The view is keyed by the model entity passed in.
            return ViewFactory.GetOrCreateView<IEntity, IUseRepairDialogView>(model);
        }
    }
}
