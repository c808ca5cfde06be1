using System;
using System.IO;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ParkingMania2.Tests
{
    // The host's start: boot scene, UI_Manager, a new player from the shipped config shown the garage; the next start loads it.
    public class StartTests
    {
        static StartTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pm2-start-" + Guid.NewGuid())).FullName);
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
}
