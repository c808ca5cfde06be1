using System.Collections.Generic;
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
    // What a start and a quit do to the stored player, for the service tests that work on the player's storage.
    internal static class PersistenceTests
    {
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
    }

    // A stored save that cannot be read (cut in half, or a player of a type that does not exist) shows the game's
    // corrupted-save sheet at the start; closed, it gives a new player.
    public class UnreadableSaveTests
    {
        static UnreadableSaveTests()
        {
            GameStart.NewDataFolder("unreadable");
        }

        [Fact]
        public void UnreadableSaveShowsTheCorruptedSaveSheet()
        {
            var sheets = new List<string>();
            Application.logMessageReceived += (message, stack, type) => { if (message.StartsWith("Bug report sheet")) sheets.Add(message); };
            PlayerPrefs.SetString(PrefsPersistanceStorage.PrefsKey, "{\"GameSettings\":{},\"Player_json\":{\"$type\":");
            GameStart.Boot();
            for (int i = 0; i < 3000 && (PlayerManager.Instance.Player == null || GameStart.RunningCampaignMission() == null); i++)
                PlayerLoop.RunFrame();
            Assert.Contains("player local data is corrupted", Assert.Single(sheets));
            Assert.NotNull(GameStart.RunningCampaignMission());

            // The next start.
            PlayerPrefs.SetString(PrefsPersistanceStorage.PrefsKey, "{\"Player_json\":{\"$type\":\"ParkingMania2.NoSuchPlayer\"}}");
            PlayerManager.Destroy();
            WorldContainer.LoadSettings();
            Assert.Null(PlayerManager.Instance.Player);
            PlayerLoop.RunFrames(2);
            Assert.Equal(2, sheets.Count(s => s.Contains("player local data is corrupted")));
            Assert.NotNull(PlayerManager.Instance.Player);
        }
    }
}
