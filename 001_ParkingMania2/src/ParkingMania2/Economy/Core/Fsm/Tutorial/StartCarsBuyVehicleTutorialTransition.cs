/*
 * Transition into a tutorial's first state that fires only while the cars window state is active,
 * in addition to whatever the base transition already requires.
 */
namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    public class StartCarsBuyVehicleTutorialTransition : StartTutorialTransition
    {
        public StartCarsBuyVehicleTutorialTransition(IState initialState, TutorialState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            // Started from the cars window. The base checks run first.
            return base.CanProcessTypedEvent(controlEvent) &&
                   FsmHelper.FsmInfo.CarsWindowState.IsActive;
        }
    }
}
