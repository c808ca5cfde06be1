/*
 * Dialog state for the vehicle component menu tooltip dialog; it gets or creates the matching view
 * for whatever model entity CreateView receives.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Garage;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class VehicleComponentMenuTooltipDialogState : DialogState
    {
        public VehicleComponentMenuTooltipDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.VehicleComponentMenuTooltip, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            // The view type is the only thing this state adds to DialogState.
            return ViewFactory.GetOrCreateView<IEntity, IVehicleComponentMenuTooltipDialogView>(model);
        }
    }
}
