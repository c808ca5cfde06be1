/*
 * Control event that asks for the rate game dialog; it carries only DialogType.RateGame.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    public class ShowRateGameDialogControlEvent : ShowDialogControlEvent
    {
        public ShowRateGameDialogControlEvent() : base(DialogType.RateGame)
        {
        }
    }
}
