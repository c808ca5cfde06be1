namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    /// <summary>
    /// Removes a dialog of the given type at once, without its hiding animation.
    /// </summary>
    public class DestroyDialogControlEvent : HideDialogControlEvent
    {
        public DestroyDialogControlEvent(DialogType dialogType) : base(dialogType, null, null, true, HideDialogResult.None)
        {
        }
    }
}
