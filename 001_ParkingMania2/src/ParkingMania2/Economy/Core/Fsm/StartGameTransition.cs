using ParkingMania2.Events;
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Starts loading the garage from nothing, at the start of the game.
    /// </summary>
    public class StartGameTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        public StartGameTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            UGUIRoot.Instance.LoadManager.StartGame();
        }
    }
}
