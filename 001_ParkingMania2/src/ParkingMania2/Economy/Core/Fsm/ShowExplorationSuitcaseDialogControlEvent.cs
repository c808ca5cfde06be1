namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.Award;
    using ParkingMania2.Economy.MVPFramework.View;

    /// <summary>
    /// Opens a suitcase from a tutorial step. Only the tutorial dialog machine reacts to it, so it
    /// does not open the suitcase dialogs of the screens.
    /// </summary>
    public class ShowExplorationSuitcaseDialogControlEvent : ShowDialogControlEvent
    {
        public ShowExplorationSuitcaseDialogControlEvent(Suitcase model) : base(DialogType.Suitcase, model)
        {
        }
    }
}
