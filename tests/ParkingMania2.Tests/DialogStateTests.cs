using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Visualization.Views.Dialogs;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;
using static ParkingMania2.Tests.DialogStates;

namespace ParkingMania2.Tests
{
    internal static class DialogStates
    {
        // The one dialog on screen.
        internal static IView Dialog()
        {
            return UnityEngine.Object.FindObjectsOfType<AbstractDialogView>().Single(v => v.Visible);
        }

        // A key pressed for one frame, as the host's `key NAME` does.
        internal static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
            PlayerLoop.RunFrames(2);
        }
    }

    // Dialogs the garage opens by itself or on a button: each shows its view, its confirm does what it asks and the
    // dialog machine is left free.
    public class DialogStateTests
    {
        static DialogStateTests()
        {
            GameStart.NewDataFolder("dialogstate");
            GameStart.Boot();
            GameStart.ToGarage();
        }

        // The Android back key goes back from the cars window; in the garage (UGUIRoot passes it to the top panel) it
        // asks to quit; the next one goes to the open dialog, which closes; confirming quits.
        [Fact]
        public void BackInGarageAsksToQuitAndConfirmQuits()
        {
            Assert.True(Host.Program.Click("_carsButton"));
            PlayerLoop.RunFrames(30);
            PressKey(KeyCode.Escape);
            PlayerLoop.RunFrames(30);
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);

            PressKey(KeyCode.Escape);
            Assert.IsType<ConfirmApplicationQuitDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            PressKey(KeyCode.Escape);
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);

            PressKey(KeyCode.Escape);
            Click(Dialog(), "_confirmButton");
            Assert.True(Application.IsQuitRequested);
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }

        // Back in the garage with enough experience for the next level: the garage shows the level-up, which raises
        // the level and gives the config's suitcase for it, offered once the dialog is closed.
        [Fact]
        public void LevelUpRaisesLevelAndGivesItsSuitcase()
        {
            Player player = PlayerManager.Instance.Player;
            uint level = player.GetLevel();
            player.Inventory.Add(ItemType.Experience, 100);
            Assert.True(Host.Program.Click("_carsButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_backButton"));
            WaitForGarage();
            Assert.IsType<PlayerLevelUpDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            Assert.Equal(level + 1, player.GetLevel());

            Click(Dialog(), "_confirmButton", 30);
            IAward award = player.Awards.Single(a => a.AwardType == AwardType.PlayerLevelUp);
            Assert.IsType<ConfirmApplyAwardDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            player.RemoveAward(award);
            CloseGarageDialogs();
        }
    }

    // The settings window's reset buttons and their confirm dialogs (a class of its own: they reset the player).
    public class ResetDialogStateTests
    {
        static ResetDialogStateTests()
        {
            GameStart.NewDataFolder("resetdialogstate");
            GameStart.Boot();
            GameStart.ToGarage();
        }

        [Fact]
        public void ResetConfirmsResetTutorialsAndProgress()
        {
            Player player = PlayerManager.Instance.Player;
            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_resetTutorialButton"));
            PlayerLoop.RunFrames(2);
            Click(Dialog(), "_confirmButton");
            Assert.DoesNotContain(player.Tutorials.Values, t => t.IsCompleted);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ConfirmDialogView>());

            Assert.True(Host.Program.Click("_resetProgressButton"));
            PlayerLoop.RunFrames(2);
            Click(Dialog(), "_confirmButton");
            Assert.NotSame(player, PlayerManager.Instance.Player);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ConfirmDialogView>());
        }
    }

    // A returning player whose sign-in is refused gets the cloud tutorial in the garage, shown by the warning view;
    // closing it completes the tutorial and frees the garage's dialogs.
    public class CloudTutorialDialogStateTests
    {
        static CloudTutorialDialogStateTests()
        {
            GameStart.NewDataFolder("clouddialogstate");
            GameStart.Boot();
            PlayerManager.Instance.Player.SessionNumber = 1;
            foreach (Tutorial tutorial in PlayerManager.Instance.Player.Tutorials.Values)
                tutorial.IsCompleted = tutorial.TutorialType != TutorialType.CloudTutorial;
            GameStart.WaitForGarage();
        }

        [Fact]
        public void CloudTutorialShowsAndCloses()
        {
            Assert.IsType<CloudTutorialDialogState>(FsmHelper.FsmInfo.GarageDialogFsm.CurrentState);
            Click(ViewFactory.GetView<IEntity, IWarningDialogView>(PlayerManager.Instance.Player), "_closeButton");

            Assert.True(PlayerManager.Instance.Player.Tutorials[TutorialType.CloudTutorial].IsCompleted);
            Assert.True(FsmHelper.FsmInfo.GarageDialogEmptyState.IsActive);
        }
    }

    // The last campaign mission (mission_2 of the shipped config) finished: its result, then the game's finish
    // dialog, whose button leads back to the map.
    public class GameFinishDialogStateTests
    {
        static GameFinishDialogStateTests()
        {
            GameStart.NewDataFolder("gamefinishdialogstate");
            GameStart.IntoMission();
        }

        [Fact]
        public void LastMissionFinishLeadsToMap()
        {
            var first = RunningCampaignMission();
            FinishRunningMission();
            Click(ViewFactory.GetView<IEntity, IConfirmMissionNextDialogView>(first), "_confirmButton", 30);
            FinishRunningMission();
            Assert.IsType<GameFinishDialogState>(FsmHelper.FsmInfo.GameDialogFsm.CurrentState);

            Click(ViewFactory.GetView<IEntity, IAbstractConfirmDialogView>(PlayerManager.Instance.Player), "_confirmButton");
            for (int i = 0; i < 600 && !FsmHelper.FsmInfo.GamePauseState.IsActive; i++)
                PlayerLoop.RunFrame();
            Assert.True(FsmHelper.FsmInfo.GamePauseState.IsActive);
            Assert.Same(FsmHelper.FsmInfo.GameDialogEmptyState, FsmHelper.FsmInfo.GameDialogFsm.CurrentState);
        }
    }
}
