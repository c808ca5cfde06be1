using ParkingMania2.Events;
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Leaves the game for the menu when the game is over; it applies when the game's
    /// broken-vehicle flag matches the one given. The running mission is finished with first.
    /// </summary>
    public class GameFinishedTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        private readonly bool _isVehicleBroken;
        private readonly GameFsmState _gameState;

        public GameFinishedTransition(bool isVehicleBroken, GameFsmState initialState, IState targetState) : base(initialState, targetState)
        {
            _isVehicleBroken = isVehicleBroken;
            _gameState = initialState;
        }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return _gameState.IsVehicleBroken == _isVehicleBroken;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            FinishSelectedMissionTransition<MissionFinishedControlEvent>.FinishMission();
            UGUIRoot.Instance.LoadManager.LoadMenu();
        }
    }
}
