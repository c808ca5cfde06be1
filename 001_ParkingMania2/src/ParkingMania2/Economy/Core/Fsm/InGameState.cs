using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The running game with its HUD.
    /// </summary>
    public class InGameState : WindowState
    {
        public InGameState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(UGUIRoot.WindowType.HudMenu, canProcessReturn, nestedFsm)
        {
        }
    }
}
