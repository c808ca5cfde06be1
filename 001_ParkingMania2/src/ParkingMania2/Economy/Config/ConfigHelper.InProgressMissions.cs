using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Economy.Config
{
    public static partial class ConfigHelper
    {
        /// <summary>
        /// Ends, not completed, every mission still running (campaign and job mission), so none
        /// runs on across the config change that recreates the missions.
        /// </summary>
        private static void InProgressMissionFinish(Player player)
        {
            var missions = player.Campaign.Missions.Concat(new IMission[] {player.City.JobMissionContainer.Mission});
            foreach (var mission in missions.OfType<AbstractMission>().Where(m => m.IsActive).ToList())
            {
                mission.Finish(false);
            }
        }
    }
}
