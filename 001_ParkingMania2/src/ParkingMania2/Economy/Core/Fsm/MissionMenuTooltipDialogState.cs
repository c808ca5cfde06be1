/*
 * Dialog state for the mission menu tooltip. CreateView fetches or builds the tooltip view for the
 * model, which the tutorial later looks up by the selected mission.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class MissionMenuTooltipDialogState : DialogState
    {
        public MissionMenuTooltipDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.MissionMenuTooltip, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            return ViewFactory.GetOrCreateView<IEntity, IMissionMenuTooltipDialogView>(model);
        }
    }
}
