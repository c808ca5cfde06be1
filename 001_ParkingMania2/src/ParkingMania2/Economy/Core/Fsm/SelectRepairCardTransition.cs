namespace ParkingMania2.Economy.Core.Fsm
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    /// <summary>
    /// A repair card was chosen in a repair dialog: asks to confirm its use.
    /// </summary>
    public class SelectRepairCardTransition : AbstractTypedTransition<SelectRepairCardControlEvent>
    {
        public SelectRepairCardTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(SelectRepairCardControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(SelectRepairCardControlEvent controlEvent)
        {
            GameEventSystem.Instance.AddEvent(new ShowUseRepairDialogControlEvent(controlEvent.RepairCard));
        }
    }
}
