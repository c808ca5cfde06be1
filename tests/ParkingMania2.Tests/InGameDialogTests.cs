using System;
using System.IO;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Visualization.Views.Dialogs;
using UnityEngine;
using Xunit;
using MissionState = ParkingMania2.Economy.Missions.MissionState;

namespace ParkingMania2.Tests
{
    // The game started as the host does, on until the campaign mission runs, and what the tests below do in it.
    internal static class InGameDialogs
    {
        internal static void StartIntoMission(string dataFolder)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), dataFolder + Guid.NewGuid())).FullName);
            // The program's start (Host/Program.cs), then on until the campaign mission runs.
            Host.Program.RegisterScenes();
            UnityEngine.SceneManagement.SceneManager.LoadScene(Host.Program.BootScene);
            for (int i = 0; i < 300 && ParkingMania2.UGUI.UGUIRoot.Instance == null; i++)
                PlayerLoop.RunFrame();
            for (int i = 0; i < 3000 && RunningCampaignMission() == null; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(10);
        }

        internal static BaseCampaignMission RunningCampaignMission()
        {
            return PlayerManager.Instance.Player.City.GetMissionPacks().SelectMany(p => p.Missions)
                .OfType<BaseCampaignMission>().SingleOrDefault(m => m.IsActive);
        }

        internal static void Click(IView dialog, string buttonName)
        {
            dialog.ToAbstractView().GetComponentsInChildren<SimpleButton>(true).Single(b => b.name == buttonName).Button.onClick.Invoke();
            PlayerLoop.RunFrames(30);
        }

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
            InGameDialogs.StartIntoMission("pm2-ingamedialog-");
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
            var mission = InGameDialogs.RunningCampaignMission();
            int attempts = mission.AttemptCount;

            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            InGameDialogs.Click(ViewFactory.GetView<IEntity, IInGamePauseDialogView>(PlayerManager.Instance.Player), "_restartButton");
            InGameDialogs.Click(ViewFactory.GetView<IEntity, IConfirmGameRestartDialogView>(mission), "_confirmButton");
            RunUntilRunning(mission);

            Assert.True(mission.IsActive);
            Assert.Equal(attempts + 1, mission.AttemptCount);
            Assert.Same(FsmHelper.FsmInfo.GameDialogEmptyState, FsmHelper.FsmInfo.GameDialogFsm.CurrentState);
            Assert.Empty(InGameDialogs.OpenDialogViews());
        }

        [Fact]
        public void FinishedMissionShowsItsResultAndNextStartsTheNextMission()
        {
            var mission = InGameDialogs.RunningCampaignMission();
            var next = (BaseCampaignMission) PlayerManager.Instance.Player.City.GetMissionPacks()
                .SelectMany(p => p.Missions).Single(m => m.ParentMission == mission);

            // What the mission's scene logic does at its target (MissionEnd): the mission is finished.
            mission.CanFinish().Execute(false);
            PlayerLoop.RunFrames(30);

            var complete = ViewFactory.GetView<IEntity, IMissionCompleteDialogView>(mission);
            Assert.Equal(DialogsKeyBuilder.BuildMissionCompleteTitleKey(MissionCompletesDialogViewState.Completed),
                complete.ToAbstractView().GetComponentsInChildren<LocalizedText>(true).Single(t => t.name == "_titleText").SourceString);
            InGameDialogs.Click(complete, "_closeButton");
            InGameDialogs.Click(ViewFactory.GetView<IEntity, IConfirmMissionNextDialogView>(mission), "_confirmButton");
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
            InGameDialogs.StartIntoMission("pm2-ingamequit-");
        }

        [Fact]
        public void PauseQuitConfirmClosesTheDialogsAndLeavesTheGame()
        {
            var mission = InGameDialogs.RunningCampaignMission();

            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            InGameDialogs.Click(ViewFactory.GetView<IEntity, IInGamePauseDialogView>(PlayerManager.Instance.Player), "_quitButton");
            InGameDialogs.Click(ViewFactory.GetView<IEntity, IConfirmGameQuitDialogView>(mission), "_confirmButton");

            Assert.Equal(MissionState.Canceled, mission.MissionState);
            Assert.Same(FsmHelper.FsmInfo.GameDialogEmptyState, FsmHelper.FsmInfo.GameDialogFsm.CurrentState);
            Assert.Empty(InGameDialogs.OpenDialogViews());
            // The game is left for the menu (its windows load, the store's suitcase offer among them).
            PlayerLoop.RunFrames(300);
            Assert.True(FsmHelper.FsmInfo.MenuState.IsActive);
        }
    }
}
