namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    /// <summary>
    /// The repair dialog of the selected vehicle.
    /// </summary>
    public class ShowSpeedUpRepairDialogControlEvent : ShowDialogControlEvent
    {
        public ShowSpeedUpRepairDialogControlEvent() : base(DialogType.SpeedUpRepair)
        {
        }
    }
}
