/*
 * Warning cases the warning dialog can show; the values run from 0 to 5 in the listed order.
 */
namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    public enum WarningDialogViewState
    {
        Cloud1,
        HigherSaveVersion,
        DataNotLoaded,
        NotAuthenticated,
        NoDataExists,
        SaveCorrupted
    }
}
