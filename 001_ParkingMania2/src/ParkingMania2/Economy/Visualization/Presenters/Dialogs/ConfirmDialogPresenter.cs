/*
 * Turns the confirm click of generic confirm dialogs into one game event chosen by dialog type.
 * The presenter changes no state itself; it only queues the event for the matching system to
 * handle.
 */
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Scripts.GameEventSystem.Events;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Confirming does what the dialog asks: quit the game, reset the progress or the tutorials,
    /// leave the finished game; a new level's dialog only closes.
    /// </summary>
    public class ConfirmDialogPresenter : AbstractConfirmDialogPresenter<IEntity, IAbstractConfirmDialogView>
    {
        public ConfirmDialogPresenter(IAbstractConfirmDialogView view) : base(view) { }

        protected override void ConfirmButtonClicked()
        {
            // The dialog type is read from the view, so one presenter serves several dialogs. Any
            // type not listed in this switch raises nothing.
            switch (_view.DialogType)
            {
                case DialogType.ConfirmApplicationQuit:
                    GameEventSystem.Instance.AddEvent(new ApplicationQuitEvent());
                    break;
                case DialogType.ConfirmResetProgress:
                    GameEventSystem.Instance.AddEvent(new ResetProgressEvent());
                    break;
                case DialogType.ConfirmResetTutorial:
                    GameEventSystem.Instance.AddEvent(new ResetTutorialEvent());
                    break;
                case DialogType.GameFinish:
                    GameEventSystem.Instance.AddEvent(new GameFinishedControlEvent());
                    break;
            }
        }

        /// <summary>
        /// Left empty, so closing raises no event from this presenter.
        /// </summary>
        protected override void CloseButtonClicked()
        {
        }
    }
}
