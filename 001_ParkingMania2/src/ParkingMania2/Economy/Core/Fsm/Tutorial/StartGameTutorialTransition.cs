/*
 * Start transitions for in-game tutorials: the first requires InGameState to be active on top of
 * the base start checks, and the vehicle-broken variant extends it with one more state test.
 */
namespace ParkingMania2.Economy.Core.Fsm.Tutorial
{
    public class StartGameTutorialTransition : StartTutorialTransition
    {
        public StartGameTutorialTransition(IState initialState, TutorialState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            return base.CanProcessTypedEvent(controlEvent) &&
                   FsmHelper.FsmInfo.InGameState.IsActive;
        }
    }

    public class StartGameVehicleBrokenTutorialTransition : StartGameTutorialTransition
    {
        public StartGameVehicleBrokenTutorialTransition(IState initialState, TutorialState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(InTutorialControlEvent controlEvent)
        {
            // The base call already includes the InGameState test, so both InGameState and
            // VehicleBrokenDialogState must be active.
            return base.CanProcessTypedEvent(controlEvent) &&
                   FsmHelper.FsmInfo.VehicleBrokenDialogState.IsActive;
        }
    }
}
