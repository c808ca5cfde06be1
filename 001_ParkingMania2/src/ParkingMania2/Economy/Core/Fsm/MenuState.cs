namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The menu: the garage and the other menu windows.
    /// </summary>
    public class MenuState : State
    {
        public MenuState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null) : base(canProcessReturn, nestedFsm)
        {
        }
    }
}
