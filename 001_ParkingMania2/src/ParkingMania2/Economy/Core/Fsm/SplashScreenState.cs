namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The start of the game: the logo window and its dialogs.
    /// </summary>
    public class SplashScreenState : State
    {
        public SplashScreenState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null) : base(canProcessReturn, nestedFsm)
        {
        }
    }
}
