/*
 * Mission dialog outcomes; Completed is 0 and Failed is 1.
 */
namespace ParkingMania2.Visualization.Views.Dialogs
{
    public enum MissionCompletesDialogViewState
    {
        Completed,
        Failed
    }
}
