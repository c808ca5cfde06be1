/*
 * How a dialog was dismissed: none, closed or confirmed.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    public enum HideDialogResult
    {
        None,
        Close,
        Confirm
    }
}
