using System;
using System.IO;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Tests
{
    // The start the test classes share: each class calls it once from its static constructor (one game per process).
    internal static class GameStart
    {
        // An empty save folder of the class's own.
        internal static void NewDataFolder(string name)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pm2-" + name + "-" + Guid.NewGuid())).FullName);
        }

        // As UGUIRoot does before the player is loaded: the screen machine, then GameInfo.
        internal static void BuildScreenMachine()
        {
            if (FsmHelper.FsmInfo.MainFsm == null)
                FsmHelper.CreateParkingManiaFsm();
            GameInfo.Initialize(FsmHelper.FsmInfo);
        }

        // The program's start (Host/Program.cs): the boot scene loads UI_Manager, whose UGUIRoot builds the FSM.
        internal static void Boot()
        {
            Host.Program.RegisterScenes();
            UnityEngine.SceneManagement.SceneManager.LoadScene(Host.Program.BootScene);
            for (int i = 0; i < 300 && UGUIRoot.Instance == null; i++)
                PlayerLoop.RunFrame();
        }

        // After Boot: a returning player goes from the splash to the garage.
        internal static void ToGarage(bool tutorialsDone = true)
        {
            Player player = PlayerManager.Instance.Player;
            player.SessionNumber = 1;
            if (tutorialsDone)
                foreach (Tutorial tutorial in player.Tutorials.Values)
                    tutorial.IsCompleted = true;
            WaitForGarage();
        }

        internal static void WaitForGarage()
        {
            for (int i = 0; i < 5000 && !FsmHelper.FsmInfo.GarageWindowState.IsActive; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(60);
        }

        // What the garage's map button sends: the pause window (the map) opens.
        internal static void OpenMap()
        {
            ParkingMania2.Events.GameEventSystem.Instance.AddEvent(new PauseButtonClickEvent());
            for (int i = 0; i < 600 && !FsmHelper.FsmInfo.GamePauseState.IsActive; i++)
                PlayerLoop.RunFrame();
        }

        // Dialogs the garage opens by itself are closed.
        internal static void CloseGarageDialogs()
        {
            for (int i = 0; i < 10 && FsmHelper.FsmInfo.GarageDialogFsm.CurrentState is IDialogState; i++)
                Send(new CloseDialogControlEvent(((IDialogState)FsmHelper.FsmInfo.GarageDialogFsm.CurrentState).DialogType));
        }

        // Boot, then on until the campaign mission a new player is sent into runs.
        internal static void IntoMission()
        {
            Boot();
            for (int i = 0; i < 3000 && RunningCampaignMission() == null; i++)
                PlayerLoop.RunFrame();
            PlayerLoop.RunFrames(10);
        }

        internal static BaseCampaignMission RunningCampaignMission()
        {
            return PlayerManager.Instance.Player.City.GetMissionPacks().SelectMany(p => p.Missions)
                .OfType<BaseCampaignMission>().SingleOrDefault(m => m.IsActive);
        }

        internal static void Send(IGameEvent gameEvent)
        {
            ParkingMania2.Events.GameEventSystem.Instance.AddEvent(gameEvent);
            PlayerLoop.RunFrames(2);
        }

        internal static void Click(IView view, string buttonName, int frames = 2)
        {
            view.ToAbstractView().GetComponentsInChildren<SimpleButton>(true).First(b => b.name == buttonName).Button.onClick.Invoke();
            PlayerLoop.RunFrames(frames);
        }
    }
}
