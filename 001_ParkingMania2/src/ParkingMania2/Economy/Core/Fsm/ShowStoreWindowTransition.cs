namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Opens the store on the page the store button asks for; in the open store it only turns the
    /// page.
    /// </summary>
    public class ShowStoreWindowTransition : AbstractTypedTransition<StoreButtonClickEvent>
    {
        private readonly StoreWindowState _storeState;

        public ShowStoreWindowTransition(IState initialState, StoreWindowState targetState) : base(initialState, targetState)
        {
            _storeState = targetState;
        }

        public override bool CanProcessTypedEvent(StoreButtonClickEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(StoreButtonClickEvent controlEvent)
        {
            _storeState.StoreViewState = controlEvent.StoreViewState;
        }

        public override void FinishTypedEvent(StoreButtonClickEvent controlEvent)
        {
            if (SelfLoop)
                _storeState.ShowStoreViewState(false);
        }
    }
}
