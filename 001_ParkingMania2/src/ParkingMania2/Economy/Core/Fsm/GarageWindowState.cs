/*
 * Window state that ties the garage menu window type to the state machine, passing the return flag
 * and the optional nested machine straight to WindowState.
 */
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The garage window.
    /// </summary>
    public class GarageWindowState : WindowState
    {
        public GarageWindowState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(UGUIRoot.WindowType.GarageMenu, canProcessReturn, nestedFsm)
        {
        }
    }
}
