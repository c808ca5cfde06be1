/*
 * Selects which part of the settings window is shown; None has value 0 and is the default.
 */
namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public enum SettingsWindowViewState
    {
        None,
        Control
    }
}
