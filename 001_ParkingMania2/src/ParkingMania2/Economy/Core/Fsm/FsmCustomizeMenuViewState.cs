using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A page of the garage's customize menu (the upgrade types or the upgrades of one type) for
    /// the selected vehicle; entering it turns the garage window and the menu to that page.
    /// </summary>
    public class FsmCustomizeMenuViewState : State
    {
        private readonly CustomizeMenuViewState _viewState;

        public FsmCustomizeMenuViewState(CustomizeMenuViewState viewState, bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(canProcessReturn, nestedFsm)
        {
            _viewState = viewState;
        }

        protected override void OnActivated()
        {
            FsmGarageViewState.SetGarageViewState(GarageViewState.Customize);
            IVehicleSaleInfoCustomizeMenuView view = ViewFactory.GetView<IEntity, IVehicleSaleInfoCustomizeMenuView>(PlayerManager.SelectedVehicleSaleInfo);
            if (view != null)
                view.SetViewState(_viewState);
        }
    }
}
