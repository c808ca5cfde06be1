/*
 * Dialog state for speeding up a mission. It registers as DialogType.SpeedupMission and returns
 * the matching view from the factory for the model.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class SpeedupMissionDialogState : DialogState
    {
        public SpeedupMissionDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.SpeedupMission, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            return ViewFactory.GetOrCreateView<IEntity, ISpeedupMissionDialogView>(model);
        }
    }
}
