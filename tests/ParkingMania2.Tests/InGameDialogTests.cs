using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.Visualization.Views.Dialogs;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;
using MissionState = ParkingMania2.Economy.Missions.MissionState;

namespace ParkingMania2.Tests
{
    // What the in-game dialog tests below look at.
    internal static class InGameDialogs
    {
        internal static string[] OpenDialogViews()
        {
            return UnityEngine.Object.FindObjectsOfType<AbstractDialogView>()
                .Where(v => !(v is CompareSaveDialogView)).Select(v => v.GetType().Name).ToArray();
        }
    }

    // The dialogs of a running campaign mission (a new player is sent into mission_1): the HUD's settings button opens
    // the pause dialog, whose restart asks for a confirmation; a finished mission shows its result, then offers the next.
    public class InGameDialogTests
    {
        static InGameDialogTests()
        {
            GameStart.NewDataFolder("ingamedialog");
            GameStart.IntoMission();
        }

        private static void RunUntilRunning(BaseCampaignMission mission)
        {
            for (int i = 0; i < 3000 && !mission.IsActive; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(10);
        }

        [Fact]
        public void PauseRestartConfirmPlaysTheMissionAgain()
        {
            var mission = RunningCampaignMission();
            int attempts = mission.AttemptCount;

            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            Click(ViewFactory.GetView<IEntity, IInGamePauseDialogView>(PlayerManager.Instance.Player), "_restartButton", 30);
            Click(ViewFactory.GetView<IEntity, IConfirmGameRestartDialogView>(mission), "_confirmButton", 30);
            RunUntilRunning(mission);

            Assert.True(mission.IsActive);
            Assert.Equal(attempts + 1, mission.AttemptCount);
            Assert.Same(FsmHelper.FsmInfo.GameDialogEmptyState, FsmHelper.FsmInfo.GameDialogFsm.CurrentState);
            Assert.Empty(InGameDialogs.OpenDialogViews());
        }

        [Fact]
        public void FinishedMissionShowsItsResultAndNextStartsTheNextMission()
        {
            var mission = RunningCampaignMission();
            var next = (BaseCampaignMission) PlayerManager.Instance.Player.City.GetMissionPacks()
                .SelectMany(p => p.Missions).Single(m => m.ParentMission == mission);

            // What the mission's scene logic does at its target (MissionEnd): the mission is finished.
            mission.CanFinish().Execute(false);
            PlayerLoop.RunFrames(30);

            var complete = ViewFactory.GetView<IEntity, IMissionCompleteDialogView>(mission);
            Assert.Equal(DialogsKeyBuilder.BuildMissionCompleteTitleKey(MissionCompletesDialogViewState.Completed),
                complete.ToAbstractView().GetComponentsInChildren<LocalizedText>(true).Single(t => t.name == "_titleText").SourceString);
            Click(complete, "_closeButton", 30);
            Click(ViewFactory.GetView<IEntity, IConfirmMissionNextDialogView>(mission), "_confirmButton", 30);
            RunUntilRunning(next);

            Assert.True(next.IsActive);
            Assert.Equal(MissionState.Finished, mission.MissionState);
            Assert.Same(next, FsmHelper.FsmInfo.MissionState.Mission);
            Assert.Empty(InGameDialogs.OpenDialogViews());
        }
    }

    // Quitting from the pause dialog (a class of its own: it leaves the game).
    public class InGameQuitDialogTests
    {
        static InGameQuitDialogTests()
        {
            GameStart.NewDataFolder("ingamequit");
            GameStart.IntoMission();
        }

        [Fact]
        public void PauseQuitConfirmClosesTheDialogsAndLeavesTheGame()
        {
            var mission = RunningCampaignMission();
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<GarageWindowView>());

            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            Click(ViewFactory.GetView<IEntity, IInGamePauseDialogView>(PlayerManager.Instance.Player), "_quitButton", 30);
            Click(ViewFactory.GetView<IEntity, IConfirmGameQuitDialogView>(mission), "_confirmButton", 30);

            Assert.Equal(MissionState.Canceled, mission.MissionState);
            Assert.Same(FsmHelper.FsmInfo.GameDialogEmptyState, FsmHelper.FsmInfo.GameDialogFsm.CurrentState);
            Assert.Empty(InGameDialogs.OpenDialogViews());
            // The game is left for the menu (its windows load, the store's suitcase offer among them).
            PlayerLoop.RunFrames(300);
            Assert.True(FsmHelper.FsmInfo.MenuState.IsActive);

            // The map's start button starts the next mission.
            Assert.True(Host.Program.Click("_startButton"));
            for (int i = 0; i < 3000 && RunningCampaignMission() == null; i++)
                PlayerLoop.RunFrame();
            Assert.NotNull(RunningCampaignMission());
        }
    }

    // A car broken in a mission shows the broken-car dialog until it is whole again; once its health has partly come
    // back, the dialog's gem repair still repairs it.
    public class BrokenCarDialogTests
    {
        static BrokenCarDialogTests()
        {
            GameStart.NewDataFolder("brokencar");
            GameStart.IntoMission();
        }

        [Fact]
        public void GemRepairOfAPartlyRestoredCarRepairsItAndClosesTheDialog()
        {
            var vehicle = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
            vehicle.SetHealth(0f);
            PlayerLoop.RunFrames(30);
            Assert.Contains("VehicleBrokenDialogView", InGameDialogs.OpenDialogViews());

            vehicle.SetHealth(0.25f);
            Assert.True(Host.Program.Click("_repairButton"));
            PlayerLoop.RunFrames(30);
            Assert.Equal(1f, vehicle.Health, 3);
            Assert.DoesNotContain("VehicleBrokenDialogView", InGameDialogs.OpenDialogViews());
        }
    }
}
