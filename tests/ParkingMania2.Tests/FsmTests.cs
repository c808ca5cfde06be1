using System;
using System.IO;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events;
using ParkingMania2.UGUI;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    // The screen machine as UGUIRoot joins it: FsmHelper builds it in Awake and every frame
    // advances it; the game's own start leads a returning player from the splash to the garage.
    public class FsmTests
    {
        private static UGUIRoot _root;
        private static bool _startedInSplash;

        static FsmTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pm2-fsm-" + Guid.NewGuid())).FullName);
            WorldContainer.LoadSettings();
        }

        private static void ReachGarage()
        {
            if (_root == null)
            {
                // The program's start: the boot scene loads UI_Manager, whose UGUIRoot builds the FSM before the player loads.
                Host.Program.RegisterScenes();
                UnityEngine.SceneManagement.SceneManager.LoadScene(Host.Program.BootScene);
                for (int i = 0; i < 300 && UGUIRoot.Instance == null; i++)
                    PlayerLoop.RunFrame();
                _root = UGUIRoot.Instance;
                _startedInSplash = FsmHelper.FsmInfo.SplashScreenState.IsActive;

                Player player = PlayerManager.Instance.Player;
                player.SessionNumber = 1;
                foreach (Tutorial tutorial in player.Tutorials.Values)
                    tutorial.IsCompleted = true;
            }

            for (int i = 0; i < 5000 && !FsmHelper.FsmInfo.GarageWindowState.IsActive; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(60);

            // Dialogs the garage opens by itself are closed.
            for (int i = 0; i < 10 && FsmHelper.FsmInfo.GarageDialogFsm.CurrentState is IDialogState; i++)
                Send(new CloseDialogControlEvent(((IDialogState)FsmHelper.FsmInfo.GarageDialogFsm.CurrentState).DialogType));
        }

        private static void Send(IGameEvent controlEvent)
        {
            GameEventSystem.Instance.AddEvent(controlEvent);
            PlayerLoop.RunFrames(2);
        }

        [Fact]
        public void SplashReachesGarage()
        {
            ReachGarage();

            Assert.True(_startedInSplash);
            Assert.True(FsmHelper.FsmInfo.MenuState.IsActive);
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);
            Assert.Same(_root.GetWindowByType(UGUIRoot.WindowType.GarageMenu), _root.CurrentShownWindow);
        }

        [Fact]
        public void ControlEventsMoveToTheWiredStates()
        {
            ReachGarage();

            Send(new CarsButtonClickEvent());
            Assert.True(FsmHelper.FsmInfo.CarsWindowState.IsActive);
            Send(new StoreButtonClickEvent(StoreViewState.Money));
            Assert.True(FsmHelper.FsmInfo.StoreWindowState.IsActive);
            Send(new BackButtonClickEvent());
            Assert.True(FsmHelper.FsmInfo.CarsWindowState.IsActive);
            Send(new BackButtonClickEvent());
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);

            Send(new ShowConfirmApplicationQuitDialogControlEvent());
            Assert.IsType<ConfirmApplicationQuitDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            Assert.True(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState.IsActive);
            Send(new CloseDialogControlEvent(DialogType.ConfirmApplicationQuit));
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }

        [Fact]
        public void TutorialStartsOnlyWhenItsConditionsHold()
        {
            ReachGarage();
            Player player = PlayerManager.Instance.Player;
            Tutorial cloud = new Tutorial(TutorialType.CloudTutorial);
            player.Tutorials[TutorialType.CloudTutorial] = cloud;

            // The cars tutorial's own condition fails; the cloud tutorial's garage condition fails
            // while a dialog is open.
            Send(new InTutorialControlEvent(new StartTutorialControlEvent(TutorialType.CarsTutorial)));
            Send(new ShowConfirmApplicationQuitDialogControlEvent());
            Send(new InTutorialControlEvent(new StartTutorialControlEvent(TutorialType.CloudTutorial)));
            Assert.Null(player.ActiveTutorial);
            Assert.False(cloud.IsInProgress);

            Send(new CloseDialogControlEvent(DialogType.ConfirmApplicationQuit));
            Send(new InTutorialControlEvent(new StartTutorialControlEvent(TutorialType.CloudTutorial)));
            Assert.Same(cloud, player.ActiveTutorial);
            Assert.IsType<CloudTutorialDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);

            // Skipping completes it and closes its dialog.
            Send(new CompleteTutorialControlEvent());
            Assert.True(cloud.IsCompleted);
            Assert.Null(player.ActiveTutorial);
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }
    }
}
