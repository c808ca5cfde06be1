using ParkingMania2.Events;
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Starts loading the game from the menu for the selected mission; the selected vehicle is
    /// placed at the mission's start once the game is entered.
    /// </summary>
    public class MenuToCampaignTransition<T> : AbstractTypedTransition<T> where T : IControlEvent
    {
        public MenuToCampaignTransition(IState initialState, IState targetState) : base(initialState, targetState) { }

        public override bool CanProcessTypedEvent(T controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(T controlEvent)
        {
            ((GameFsmState)FsmHelper.FsmInfo.GameState).Teleport = new TeleportToMissionControlEvent(PlayerManager.SelectedVehicleSaleInfo, FsmHelper.FsmInfo.SelectedMissionState.Mission);
            UGUIRoot.Instance.LoadManager.LoadGame();
        }
    }
}
