/*
 * Dialog state for the cloud tutorial. It reuses the warning dialog view and puts that view in its
 * Cloud1 state before returning it.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class CloudTutorialDialogState : DialogState
    {
        public CloudTutorialDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.CloudTutorial, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            IWarningDialogView view = ViewFactory.GetOrCreateView<IEntity, IWarningDialogView>(model);
            // A null view is returned as is, with no state set.
            if (view != null)
                view.SetViewState(WarningDialogViewState.Cloud1);
            return view;
        }
    }
}
