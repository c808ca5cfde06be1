using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The menu: the garage and the other menu windows, under the top panel, which is shown only
    /// while the menu is.
    /// </summary>
    public class MenuState : State
    {
        public MenuState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null) : base(canProcessReturn, nestedFsm)
        {
        }

        protected override void OnActivated()
        {
            UGUIRoot.Instance.SetTopPanelWidgetVisible(true);
        }

        protected override void OnDeactivated()
        {
            UGUIRoot.Instance.SetTopPanelWidgetVisible(false);
        }
    }
}
