/*
 * Transition for teleport-type control events that never rejects one. It stores nothing itself and
 * passes each event to the static GameFsmState.MoveVehicle, so one instance serves every event.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Moves the player's vehicle within the running game.
    /// </summary>
    public class MoveVehicleTransition<T> : AbstractTypedTransition<T> where T : AbstractTeleportControlEvent
    {
        public MoveVehicleTransition(GameFsmState initialState, GameFsmState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            // The move is static, so it does not depend on which game state instance started or
            // ends this transition.
            GameFsmState.MoveVehicle(controlEvent);
        }
    }
}
