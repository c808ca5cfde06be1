namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The upgrade of a component was confirmed: upgrades it, and the dialog stays open.
    /// </summary>
    public class ConfirmCategoryUpgradeTransition : AbstractTypedTransition<ConfirmCategoryUpgradeButtonClick>
    {
        public ConfirmCategoryUpgradeTransition(ConfirmCategoryUpgradeDialogState dialogState) : base(dialogState, dialogState) { }

        public override bool CanProcessTypedEvent(ConfirmCategoryUpgradeButtonClick controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(ConfirmCategoryUpgradeButtonClick controlEvent)
        {
            controlEvent.VehicleComponent.CanUpgrade().Execute();
        }
    }
}
