using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Starts loading the game from the menu with the teleport's vehicle selected; the vehicle is
    /// placed where the teleport asks once the game is entered.
    /// </summary>
    public class TeleportTransition<T> : AbstractTypedTransition<T> where T : AbstractTeleportControlEvent
    {
        public TeleportTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            if (controlEvent.Vehicle != null && controlEvent.Vehicle != PlayerManager.SelectedVehicleSaleInfo)
                PlayerManager.Instance.Player.Garage.SetSelectedVehicleInfo(controlEvent.Vehicle);
            ((GameFsmState)FsmHelper.FsmInfo.GameState).Teleport = controlEvent;
            UGUIRoot.Instance.LoadManager.LoadGame();
        }
    }
}
