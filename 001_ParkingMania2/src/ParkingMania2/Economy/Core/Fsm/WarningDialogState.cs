/*
 * Dialog state for warnings: it remembers the view state carried by the latest show event and
 * applies it to the view whenever the view is obtained.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Events;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Shows the warning its show event names.
    /// </summary>
    public class WarningDialogState : DialogState
    {
        /// <summary>
        /// Holds the last ViewState seen; it stays at its default value until a show event arrives.
        /// </summary>
        private WarningDialogViewState _viewState;

        public WarningDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.Warning, canProcessReturn, nestedFsm)
        {
        }

        public override void ProcessEvent(IControlEvent controlEvent)
        {
            ShowWarningDialogControlEvent showEvent = controlEvent as ShowWarningDialogControlEvent;
            // Any other event leaves the stored state as it is.
            if (showEvent != null)
                _viewState = showEvent.ViewState;
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            IWarningDialogView view = ViewFactory.GetOrCreateView<IEntity, IWarningDialogView>(model);
            // SetViewState runs each time a view is obtained, whether reused or new, so the view
            // shows the most recently stored warning.
            if (view != null)
                view.SetViewState(_viewState);
            return view;
        }
    }
}
