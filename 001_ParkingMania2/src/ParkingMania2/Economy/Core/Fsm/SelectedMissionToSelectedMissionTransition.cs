/*
 * Transition between two selected-mission states that accepts every mission selection. It copies
 * the chosen mission onto the target state, so the map can switch missions without leaving that
 * state type.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Another mission was chosen on the map.
    /// </summary>
    public class SelectedMissionToSelectedMissionTransition : AbstractTypedTransition<MissionSelectedControlEvent>
    {
        /// <summary>
        /// The target is kept with its concrete SelectedMissionState type, since the base only
        /// receives the states as constructor arguments.
        /// </summary>
        private readonly SelectedMissionState _selectedMissionState;

        public SelectedMissionToSelectedMissionTransition(SelectedMissionState initialState, SelectedMissionState targetState) : base(initialState, targetState)
        {
            _selectedMissionState = targetState;
        }

        public override bool CanProcessTypedEvent(MissionSelectedControlEvent controlEvent)
        {
            return true;
        }

        public override void ProcessTypedEvent(MissionSelectedControlEvent controlEvent)
        {
            // Replaces the previous mission; a null mission in the event is stored as given.
            _selectedMissionState.Mission = controlEvent.Mission;
        }
    }
}
