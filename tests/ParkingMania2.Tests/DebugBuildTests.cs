using System;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using UnityEngine;
using Xunit;
using static ParkingMania2.Tests.GameStart;

namespace ParkingMania2.Tests
{
    // A debug build (Unity's Development Build: UNITY_DEVELOPMENT_BUILD=1, set before the game starts): the Left-Alt
    // shortcuts, and the settings window's debug toggle that lets a click on the selected pack's map marker complete
    // its mission.
    public class DebugBuildTests
    {
        static DebugBuildTests()
        {
            Environment.SetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD", "1");
            GameStart.NewDataFolder("debug");
            GameStart.Boot();
            GameStart.ToGarage();
            GameStart.CloseGarageDialogs();
        }

        [Fact]
        public void LeftAltEAddsExperience()
        {
            var inventory = PlayerManager.Instance.Player.Inventory;
            long experience = inventory.CountOf(ItemType.Experience);
            Input.PressKey(KeyCode.LeftAlt, KeyCode.E);
            PlayerLoop.RunFrames(2);
            Assert.Equal(experience + 5000, inventory.CountOf(ItemType.Experience));
        }

        [Fact]
        public void CompleteMissionByClickToggleLetsTheSelectedPacksMarkerCompleteItsMission()
        {
            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            Assert.True(Host.Program.Click("_completeMissionByClickToggle"));
            Input.PressKey(KeyCode.Escape);
            PlayerLoop.RunFrames(30);
            OpenMap();

            // The first click selects the pack; a click on the selected pack's marker completes its mission.
            IMissionPack pack = PlayerManager.Instance.Player.City.GetMissionPacks().First();
            var marker = ViewFactory.GetView<IEntity, IMissionPackWorldMapMarkerView>(pack);
            Click(marker, "_selectButton", 30);
            Assert.False(pack.Missions.First().IsFinished);
            Click(marker, "_selectButton", 30);
            Assert.True(pack.Missions.First().IsFinished);
        }
    }
}
