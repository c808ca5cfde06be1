using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The garage window opened straight on the component upgrades, from the map. Each visit may
    /// offer the start of a mission once, after an upgrade.
    /// </summary>
    public class GarageUpgradesWindowState : WindowState
    {
        public GarageUpgradesWindowState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(UGUIRoot.WindowType.GarageMenu, canProcessReturn, nestedFsm)
        {
        }

        public bool CanShowConfirmGoToMapDialogView { get; set; }

        protected override void OnActivated()
        {
            CanShowConfirmGoToMapDialogView = true;
            base.OnActivated();
        }
    }
}
