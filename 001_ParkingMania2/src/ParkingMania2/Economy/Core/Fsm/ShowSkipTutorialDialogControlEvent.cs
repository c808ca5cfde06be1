/*
 * Control event that asks for the skip tutorial dialog; it carries only DialogType.SkipTutorial.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    public class ShowSkipTutorialDialogControlEvent : ShowDialogControlEvent
    {
        public ShowSkipTutorialDialogControlEvent() : base(DialogType.SkipTutorial)
        {
        }
    }
}
