/*
 * Transition within the game state that accepts every broken-vehicle event and copies its flag
 * onto the target game state.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Notes in the game whether the player's vehicle is broken.
    /// </summary>
    public class SetGameVehicleBrokenTransition : AbstractTypedTransition<GameVehicleBrokenControlEvent>
    {
        /// <summary>
        /// The target is kept with its GameFsmState type so that IsVehicleBroken can be set on it.
        /// </summary>
        private readonly GameFsmState _gameState;

        public SetGameVehicleBrokenTransition(GameFsmState initialState, GameFsmState targetState) : base(initialState, targetState)
        {
            _gameState = targetState;
        }

        public override bool CanProcessTypedEvent(GameVehicleBrokenControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(GameVehicleBrokenControlEvent controlEvent)
        {
            // Setting the flag from the event clears it again when a later event reports false.
            _gameState.IsVehicleBroken = controlEvent.IsVehicleBroken;
        }
    }
}
