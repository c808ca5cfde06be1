namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Holds the screen flow between unloading and the fade that ends a loading.
    /// </summary>
    public class WindowContainerState : State
    {
        public WindowContainerState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null) : base(canProcessReturn, nestedFsm)
        {
        }
    }
}
