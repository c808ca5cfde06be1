using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Windows;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A page of the settings window (general or controls); entering it turns the window to that
    /// page.
    /// </summary>
    public class FsmSettingsViewState : State
    {
        private readonly SettingsWindowViewState _viewState;

        public FsmSettingsViewState(SettingsWindowViewState viewState, bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(canProcessReturn, nestedFsm)
        {
            _viewState = viewState;
        }

        protected override void OnActivated()
        {
            ISettingsWindowView view = ViewFactory.GetView<IEntity, ISettingsWindowView>(PlayerManager.Instance.Player);
            if (view != null)
                view.SetViewState(_viewState);
        }
    }
}
