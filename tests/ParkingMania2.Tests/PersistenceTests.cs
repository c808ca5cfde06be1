using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Persistance.Prefs;
using ParkingMania2.Economy.Visualization;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The player kept across starts: made from the shipped config when nothing is stored, saved,
    // loaded back by the next start, and a stored save that cannot be read.
    public class PersistenceTests
    {
        static PersistenceTests()
        {
            GameStart.NewDataFolder("save");
        }

        // What a start of the program does before the logo: the screen machine, the player's storage
        // and settings, then the player itself. The previous run's player is gone, as when the
        // program ends.
        internal static Player StartGame(bool emptyStore)
        {
            if (FsmHelper.FsmInfo.MenuState == null)
            {
                FsmHelper.CreateParkingManiaFsm();
                GameInfo.Initialize(FsmHelper.FsmInfo);
            }
            PlayerManager.Destroy();
            if (emptyStore)
                PlayerPrefs.DeleteAll();
            WorldContainer.LoadSettings();
            return PlayerManager.Instance.Player;
        }

        internal static void SaveGame(bool saveToCloud = false)
        {
            var world = WorldContainer.Instance != null ? WorldContainer.Instance : new GameObject("WorldContainer").AddComponent<WorldContainer>();
            world.SavePlayerState(saveToCloud);
        }

        [Fact]
        public void NewPlayerFromTheConfigIsSavedAndTheNextStartLoadsIt()
        {
            var player = StartGame(emptyStore: true);

            Assert.Equal(0, player.SessionNumber);
            Assert.Equal(new[] { "sedan", "pickup" }, player.Garage.VehiclesSaleInfos.Select(v => v.Id));
            Assert.True(player.Garage.VehiclesSaleInfos.Single(v => v.Id == "sedan").IsPurchased);
            Assert.False(player.Garage.VehiclesSaleInfos.Single(v => v.Id == "pickup").IsPurchased);
            Assert.Equal(new[] { "mission_1", "mission_2" }, player.Campaign.Missions.Select(m => m.Id));

            player.Inventory.Add(ItemType.Money, 1234);
            player.SessionNumber = 3;
            player.Campaign.Missions[0].CompleteCount = 1;
            var money = player.Inventory.CountOf(ItemType.Money);
            SaveGame();
            Assert.True(PlayerPrefs.HasKey(PrefsPersistanceStorage.PrefsKey));

            var loaded = StartGame(emptyStore: false);

            Assert.NotSame(player, loaded);
            Assert.Equal(player.UserId, loaded.UserId);
            Assert.Equal(money, loaded.Inventory.CountOf(ItemType.Money));
            Assert.Equal(3, loaded.SessionNumber);
            Assert.Equal(1, loaded.Campaign.Missions.Single(m => m.Id == "mission_1").CompleteCount);
            Assert.True(loaded.Garage.VehiclesSaleInfos.Single(v => v.Id == "sedan").IsPurchased);
        }

        [Fact]
        public void SaveThatCannotBeReadGivesANewPlayer()
        {
            var first = StartGame(emptyStore: true);
            first.SessionNumber = 5;
            SaveGame();

            // The whole stored save is broken JSON.
            PlayerPrefs.SetString(PrefsPersistanceStorage.PrefsKey, "{\"Player_json\": {\"$type\": ");
            var fresh = StartGame(emptyStore: false);
            Assert.NotNull(fresh);
            Assert.Equal(0, fresh.SessionNumber);
            Assert.NotEqual(first.UserId, fresh.UserId);

            // The save parses, but its player entry is not a player.
            PlayerPrefs.SetString(PrefsPersistanceStorage.PrefsKey, "{\"Player_json\": \"garbage\"}");
            var other = StartGame(emptyStore: false);
            Assert.NotNull(other);
            Assert.Equal(0, other.SessionNumber);
            Assert.NotEqual(first.UserId, other.UserId);
        }
    }
}
