/*
 * Dialog state for the in-game pause dialog. It registers as DialogType.InGamePause, and
 * CreateView fetches or builds the pause dialog view bound to the given model.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class InGamePauseDialogState : DialogState
    {
        public InGamePauseDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.InGamePause, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            return ViewFactory.GetOrCreateView<IEntity, IInGamePauseDialogView>(model);
        }
    }
}
