namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;
    using ParkingMania2.Economy.Missions;

    /// <summary>
    /// The end-of-mission dialog; IsCompleted tells a finished mission from a failed one.
    /// </summary>
    public class ShowMissionCompleteDialogControlEvent : ShowDialogControlEvent
    {
        public readonly bool IsCompleted;

        public ShowMissionCompleteDialogControlEvent(bool isCompleted, IMission model) : base(DialogType.MissionComplete, model)
        {
            IsCompleted = isCompleted;
        }
    }
}
