namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Notes in the game whether ending the mission restarts it, and whether with the next one.
    /// </summary>
    public class SetGameCanRestartTransition : AbstractTypedTransition<GameCanRestartControlEvent>
    {
        private readonly GameFsmState _gameState;

        public SetGameCanRestartTransition(GameFsmState initialState, GameFsmState targetState) : base(initialState, targetState)
        {
            _gameState = targetState;
        }

        public override bool CanProcessTypedEvent(GameCanRestartControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(GameCanRestartControlEvent controlEvent)
        {
            _gameState.CanRestart = controlEvent.CanRestart;
            _gameState.IsNextMission = controlEvent.IsNextMission;
        }
    }
}
