/*
 * Takes the game to its target on any control event of type T; unlike GameFinishedTransition, it
 * never checks the game's broken-vehicle flag.
 */
using ParkingMania2.Events;
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Leaves the game for the menu, finishing with the running mission first.
    /// </summary>
    public class GameToMenuTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        public GameToMenuTransition(GameFsmState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            // Same order as GameFinishedTransition and RestartTransition: the selected mission is
            // finished before the menu load starts.
            FinishSelectedMissionTransition<MissionFinishedControlEvent>.FinishMission();
            UGUIRoot.Instance.LoadManager.LoadMenu();
        }
    }
}
