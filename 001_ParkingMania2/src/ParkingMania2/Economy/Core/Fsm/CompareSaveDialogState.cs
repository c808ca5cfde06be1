/*
 * Dialog state for comparing saves. ProcessEvent remembers the view state that a show event names,
 * and CreateView applies it to the view it fetches. The show event therefore has to be processed
 * before the view is created.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The save comparison, shown in the view state its show event names.
    /// </summary>
    public class CompareSaveDialogState : DialogState
    {
        private CompareSaveDialogViewState _viewState;

        public CompareSaveDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.CompareSave, canProcessReturn, nestedFsm)
        {
        }

        public override void ProcessEvent(IControlEvent controlEvent)
        {
            ShowCompareSaveDialogControlEvent showEvent = controlEvent as ShowCompareSaveDialogControlEvent;
            // Other events leave the remembered value alone, so a later view reuses the last state
            // shown. Before any show event, the field holds the enum's default.
            if (showEvent != null)
                _viewState = showEvent.ViewState;
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            ICompareSaveDialogView view = ViewFactory.GetOrCreateView<IEntity, ICompareSaveDialogView>(model);
            if (view != null)
                view.SetViewState(_viewState);
            return view;
        }
    }
}
