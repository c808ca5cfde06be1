/*
 * State that shows the CarsMenu window; return handling and the optional nested machine come from
 * WindowState.
 */
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The vehicle list.
    /// </summary>
    public class CarsMenuState : WindowState
    {
        public CarsMenuState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(UGUIRoot.WindowType.CarsMenu, canProcessReturn, nestedFsm)
        {
        }
    }
}
