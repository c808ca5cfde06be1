namespace ParkingMania2.Economy.Core.Fsm
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    /// <summary>
    /// A free card for watching an ad was asked for in a repair dialog: asks to confirm watching
    /// the ad for the award.
    /// </summary>
    public class RewardedAdvertisementTransition : AbstractTypedTransition<RewardedAdvertisementControlEvent>
    {
        public RewardedAdvertisementTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(RewardedAdvertisementControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(RewardedAdvertisementControlEvent controlEvent)
        {
            GameEventSystem.Instance.AddEvent(new ShowConfirmWatchAdControlEvent(controlEvent.Award));
        }
    }
}
