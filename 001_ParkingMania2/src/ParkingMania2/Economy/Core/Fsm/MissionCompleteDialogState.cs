/*
 * Mission end dialog. ProcessEvent records whether the mission was completed, and CreateView then
 * picks the matching layout. The show event must reach the state before the view is built, or the
 * value from an earlier event is used.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Events;
using ParkingMania2.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The end of a mission, in its completed or failed layout.
    /// </summary>
    public class MissionCompleteDialogState : DialogState
    {
        /// <summary>
        /// Defaults to false, so a view built before any show event uses the Failed layout.
        /// </summary>
        private bool _isCompleted;

        public MissionCompleteDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.MissionComplete, canProcessReturn, nestedFsm)
        {
        }

        public override void ProcessEvent(IControlEvent controlEvent)
        {
            ShowMissionCompleteDialogControlEvent showEvent = controlEvent as ShowMissionCompleteDialogControlEvent;
            // Only the show event changes the flag; any other event keeps the previous result.
            if (showEvent != null)
                _isCompleted = showEvent.IsCompleted;
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            IMissionCompleteDialogView view = ViewFactory.GetOrCreateView<IEntity, IMissionCompleteDialogView>(model);
            // Example: IsCompleted true gives MissionCompletesDialogViewState.Completed, and false
            // gives Failed.
            if (view != null)
                view.SetViewState(_isCompleted ? MissionCompletesDialogViewState.Completed : MissionCompletesDialogViewState.Failed);
            return view;
        }
    }
}
