namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    /// <summary>
    /// Closes a dialog of the given type the usual way.
    /// </summary>
    public class CloseDialogControlEvent : HideDialogControlEvent
    {
        public CloseDialogControlEvent(DialogType dialogType) : base(dialogType, null, null, false, HideDialogResult.Close)
        {
        }
    }
}
