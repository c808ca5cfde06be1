using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Suitcases;
using ParkingMania2.Visualization.Views.Dialogs;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // A player plays the sedan's pack to its end from the garage's start button (both campaign missions, then the game's
    // finish dialog to the map); the map opens the missions' suitcases one after the other, then completes the pack,
    // whose missions menu then shows its earn button: it starts the sedan's job, a taxi.
    public class JobTests
    {
        static JobTests()
        {
            GameStart.NewDataFolder("job");
            GameStart.Boot();
            GameStart.ToGarage();
        }

        // As GameFinishDialogStateTests finishes a mission: its result's close button.
        private static void FinishRunningMission()
        {
            for (int i = 0; i < 3000 && RunningCampaignMission() == null; i++)
                PlayerLoop.RunFrame();
            var mission = RunningCampaignMission();
            mission.CanFinish().Execute(false);
            PlayerLoop.RunFrames(30);
            Click(ViewFactory.GetView<IEntity, IMissionCompleteDialogView>(mission), "_closeButton", 30);
        }

        [Fact]
        public void CompletedPacksEarnButtonStartsTheTaxiJob()
        {
            var player = PlayerManager.Instance.Player;
            var pack = player.City.GetMissionPacks().Single();
            Assert.True(Host.Program.Click("_startButton"));
            FinishRunningMission();
            Click(ViewFactory.GetView<IEntity, IConfirmMissionNextDialogView>(pack.Missions.First()), "_confirmButton", 30);
            FinishRunningMission();
            Click(ViewFactory.GetView<IEntity, IAbstractConfirmDialogView>(player), "_confirmButton", 60);

            // One suitcase per mission, shown one after the other.
            for (int i = 0; i < 2; i++)
            {
                var suitcase = Object.FindObjectsOfType<ShuffleSuitcaseDialogView>().Single(v => v.Visible);
                foreach (var card in suitcase.GetComponentsInChildren<AbstractCardView>())
                    Click(card, "_selectButton");
                Click(suitcase, "_closeButton", 30);
            }
            Assert.Empty(player.Suitcases);
            Assert.True(Host.Program.Click("_confirmButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(pack.IsComplete);

            Assert.True(Host.Program.Click("_earnButton"));
            PlayerLoop.RunFrames(300);
            var job = player.City.JobMissionContainer.Mission;
            Assert.IsType<TaxiMission>(job);
            Assert.True(job.IsActive);
        }
    }
}
