/*
 * Dialog state for the vehicle broken dialog; the view for each model entity is obtained through
 * GetOrCreateView.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class VehicleBrokenDialogState : DialogState
    {
        public VehicleBrokenDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.VehicleBroken, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            // The repair-card fade tutorial step looks up this view type by the player's garage,
            // so it finds the view only when the model here is that garage.
            return ViewFactory.GetOrCreateView<IEntity, IVehicleBrokenDialogView>(model);
        }
    }
}
