/*
 * Control event that asks for the application quit confirmation dialog; it carries nothing but its
 * dialog type.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    public class ShowConfirmApplicationQuitDialogControlEvent : ShowDialogControlEvent
    {
        public ShowConfirmApplicationQuitDialogControlEvent() : base(DialogType.ConfirmApplicationQuit)
        {
        }
    }
}
