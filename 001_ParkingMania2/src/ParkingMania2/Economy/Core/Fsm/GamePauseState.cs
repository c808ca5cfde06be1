using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The map with the mission packs.
    /// </summary>
    public class GamePauseState : WindowState
    {
        public GamePauseState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(UGUIRoot.WindowType.PauseMenu, canProcessReturn, nestedFsm)
        {
        }
    }
}
