using System;
using System.IO;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Suitcases;
using ParkingMania2.Events;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Visualization.Views.Dialogs;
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

        // The running campaign mission (waited for) finishes, and its result is closed by its close button.
        internal static void FinishRunningMission()
        {
            for (int i = 0; i < 3000 && RunningCampaignMission() == null; i++)
                PlayerLoop.RunFrame();
            var mission = RunningCampaignMission();
            mission.CanFinish().Execute(false);
            PlayerLoop.RunFrames(30);
            Click(ViewFactory.GetView<IEntity, IMissionCompleteDialogView>(mission), "_closeButton", 30);
        }

        // From the garage, the player plays the sedan's pack to its end from the start button (both campaign missions,
        // then the game's finish dialog to the map); the map opens the missions' suitcases one after the other, then
        // completes the pack.
        internal static IMissionPack CompletePack()
        {
            var player = PlayerManager.Instance.Player;
            var pack = player.City.GetMissionPacks().Single();
            Host.Program.Click("_startButton");
            FinishRunningMission();
            Click(ViewFactory.GetView<IEntity, IConfirmMissionNextDialogView>(pack.Missions.First()), "_confirmButton", 30);
            FinishRunningMission();
            Click(ViewFactory.GetView<IEntity, IAbstractConfirmDialogView>(player), "_confirmButton", 60);
            for (int i = 0; i < 2; i++)
            {
                var suitcase = UnityEngine.Object.FindObjectsOfType<ShuffleSuitcaseDialogView>().Single(v => v.Visible);
                foreach (var card in suitcase.GetComponentsInChildren<AbstractCardView>())
                    Click(card, "_selectButton");
                Click(suitcase, "_closeButton", 30);
            }
            Host.Program.Click("_confirmButton");
            PlayerLoop.RunFrames(30);
            return pack;
        }

        // In the open speed-up repair dialog, the button of the player's repair card of that type is clicked.
        internal static ItemQuantity ChooseRepairCard(ItemType type)
        {
            var speedUp = (SpeedUpRepairDialogView)((SpeedUpRepairDialogState)FsmHelper.FsmInfo.GarageDialogFsm.CurrentState).DialogView;
            ItemQuantity card = PlayerManager.Instance.Player.Inventory.GetItems().First(i => i.ItemType == type);
            Click(speedUp.GetComponentsInChildren<RepairItemsCardView>().Single(v => v.Id == card.Id), "_selectButton");
            return card;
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
