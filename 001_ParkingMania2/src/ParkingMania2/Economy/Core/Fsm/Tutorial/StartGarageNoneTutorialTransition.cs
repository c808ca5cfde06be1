/*
 * Three start transitions for garage tutorials. Each adds a view-state test to the base start
 * checks and also requires GarageDialogEmptyState to be active.
 */
namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    public class StartGarageNoneTutorialTransition : StartTutorialTransition
    {
        public StartGarageNoneTutorialTransition(IState initialState, TutorialState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            return base.CanProcessTypedEvent(controlEvent) &&
                   FsmHelper.FsmInfo.GarageNoneViewState.IsActive &&
                   FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive;
        }
    }

    public class StartGarageUpgradeTutorialTransition : StartTutorialTransition
    {
        public StartGarageUpgradeTutorialTransition(IState initialState, TutorialState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            // The parentheses matter because && binds tighter than ||: without them an active
            // fast-upgrades view plus an empty dialog state would pass even when the base start
            // checks fail. Either upgrades view is accepted here.
            return base.CanProcessTypedEvent(controlEvent) &&
                   (FsmHelper.FsmInfo.GarageUpgradesViewState.IsActive || FsmHelper.FsmInfo.GarageFastUpgradesViewState.IsActive) &&
                   FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive;
        }
    }

    public class StartGarageUpgradeCategoryTutorialTransition : StartTutorialTransition
    {
        public StartGarageUpgradeCategoryTutorialTransition(IState initialState, TutorialState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            // This transition is tied to GarageSkinsViewState.
            return base.CanProcessTypedEvent(controlEvent) &&
                   FsmHelper.FsmInfo.GarageSkinsViewState.IsActive &&
                   FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive;
        }
    }
}
