/*
 * Counts finished freeride missions toward a daily goal by listening to the city's MissionFinished
 * event between Initialize and Uninitialize. Each completed mission whose type and vehicle kind
 * overlap this goal's flags adds one and raises Changed.
 */
using FullSerializer;

namespace ParkingMania2.Economy.Missions.Daily
{
    /// <summary>
    /// Goal: complete RequiredCount freeride missions of MissionType.
    /// </summary>
    [fsObject]
    public class DailyMissionCounter : DailyMissionElement
    {
        public FreerideMissionType MissionType { get; set; }

        public int RequiredCount { get; set; }

        public int CompletedCount { get; set; }

        public override bool IsComplete
        {
            get { return CompletedCount >= RequiredCount; }
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            PlayerManager.Instance.Player.City.MissionFinished += OnMissionFinished;
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            PlayerManager.Instance.Player.City.MissionFinished -= OnMissionFinished;
            return true;
        }

        private void OnMissionFinished(IMission mission, bool completed)
        {
            var freerideMission = mission as IFreerideMission;
            // Both tests are bitwise flag overlaps, so any shared bit matches; the vehicle test
            // uses the finished mission's VehicleKind rather than the selected vehicle, and failed
            // or non-freeride missions are ignored.
            if (completed && freerideMission != null && (freerideMission.FreerideMissionType & MissionType) != 0
                && (mission.VehicleKind & VehicleKind) != 0)
            {
                CompletedCount++;
                Change();
            }
        }
    }
}
