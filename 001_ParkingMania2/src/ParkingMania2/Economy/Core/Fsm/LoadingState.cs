namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Loading between the menu and the game.
    /// </summary>
    public class LoadingState : State
    {
        public LoadingState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null) : base(canProcessReturn, nestedFsm)
        {
        }
    }
}
