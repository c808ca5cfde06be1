using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A view of the garage window (plain or component upgrades); entering it turns the window to
    /// that view.
    /// </summary>
    public class FsmGarageViewState : State
    {
        private readonly GarageViewState _viewState;

        public FsmGarageViewState(GarageViewState viewState, bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(canProcessReturn, nestedFsm)
        {
            _viewState = viewState;
        }

        public static void SetGarageViewState(GarageViewState viewState)
        {
            IGarageWindowView view = ViewFactory.GetView<IEntity, IGarageWindowView>(PlayerManager.Instance.Player);
            if (view != null)
                view.SetViewState(viewState);
        }

        protected override void OnActivated()
        {
            SetGarageViewState(_viewState);
        }
    }
}
