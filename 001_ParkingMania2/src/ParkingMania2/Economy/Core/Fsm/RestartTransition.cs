using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Reloads the game for the mission the teleport leads to (the same one again, or the next
    /// one when the game asked for it); the vehicle is placed at the teleport's target.
    /// </summary>
    public class RestartTransition<T> : AbstractTypedTransition<T> where T : AbstractTeleportControlEvent
    {
        private readonly GameFsmState _gameState;

        public RestartTransition(GameFsmState initialState, IState targetState) : base(initialState, targetState)
        {
            _gameState = initialState;
        }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            FinishSelectedMissionTransition<MissionFinishedControlEvent>.FinishMission();
            _gameState.Teleport = controlEvent;
            UGUIRoot.Instance.LoadManager.RestartGame(_gameState.IsNextMission);
        }
    }
}
