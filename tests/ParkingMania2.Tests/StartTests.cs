using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization;
using UnityEngine;
using UnityEngine.SceneManagement;
using ParkingMania2.UGUI;
using Xunit;

namespace ParkingMania2.Tests
{
    // The host's start: boot scene, UI_Manager, a new player from the shipped config shown the garage; the next start loads it.
    public class StartTests
    {
        static StartTests()
        {
            GameStart.NewDataFolder("start");
        }

        [Fact]
        public void HostStartReachesTheGarageAndTheNextStartLoadsTheSavedPlayer()
        {
            PlayerManager.Destroy();
            PlayerPrefs.DeleteAll();
            Host.Program.RegisterScenes();
            SceneManager.LoadScene(Host.Program.BootScene);

            bool garageShown = false;
            for (int frame = 0; frame < 300 && !garageShown; frame++)
            {
                PlayerLoop.RunFrame();
                garageShown = FsmHelper.FsmInfo.GarageWindowState != null && FsmHelper.FsmInfo.GarageWindowState.IsActive;
            }

            Assert.True(garageShown);
            var player = PlayerManager.Instance.Player;
            Assert.Equal(0, player.SessionNumber);
            Assert.True(player.Garage.VehiclesSaleInfos.Count > 0);

            // The host takes no input (no quit) before its first 60 frames have run; quitting here would cut StartGame's loading mid-frame.
            PlayerLoop.RunFrames(60);

            // What quitting does: the world container saves the player.
            WorldContainer.Instance.SavePlayerState(false);
            PlayerManager.Destroy();
            WorldContainer.LoadSettings();

            Assert.Equal(player.UserId, PlayerManager.Instance.Player.UserId);
        }
    }

    // A returning player's start (a class of its own: the game starts once per process) shows the garage; the host's
    // click on its cars button opens the cars window, and back there, its store button the store.
    public class ReturningPlayerStartTests
    {
        static ReturningPlayerStartTests()
        {
            GameStart.NewDataFolder("return");
        }

        [Fact]
        public void GarageButtonClicksOpenTheirWindows()
        {
            // The player has had a session before, as one loaded from a first run's save.
            PlayerManager.PlayerLoaded += (player, isNew) => player.UpdateTime(true, 0f);
            Host.Program.RegisterScenes();
            SceneManager.LoadScene(Host.Program.BootScene);
            PlayerLoop.RunFrames(200);
            var fsm = FsmHelper.FsmInfo;
            Assert.True(fsm.GarageWindowState.IsActive);

            Assert.True(Host.Program.Click("_carsButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(fsm.CarsWindowState.IsActive);

            // The top panel, shown in the menu, holds the back and settings buttons.
            Assert.True(Host.Program.Click("_backButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_storeButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(fsm.StoreWindowState.IsActive);

            Assert.True(Host.Program.Click("_backButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            Assert.Same(UGUIRoot.Instance.GetWindowByType(UGUIRoot.WindowType.SettingsMenu), UGUIRoot.Instance.CurrentShownWindow);
        }
    }
}
