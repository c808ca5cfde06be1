using System.Globalization;
using System.IO;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Items;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Visualization;
using UnityEngine;
using UnityEngine.SceneManagement;
using ParkingMania2.UGUI;
using Xunit;

namespace ParkingMania2.Tests
{
    // The host's start: boot scene, UI_Manager, a new player from the shipped config sent into a mission; the next start loads it.
    public class StartTests
    {
        static StartTests()
        {
            GameStart.NewDataFolder("start");
        }

        [Fact]
        public void HostStartSendsTheNewPlayerIntoAMissionAndTheNextStartLoadsTheSavedPlayer()
        {
            PlayerManager.Destroy();
            PlayerPrefs.DeleteAll();
            Host.Program.RegisterScenes();
            SceneManager.LoadScene(Host.Program.BootScene);

            bool missionStarted = false;
            for (int frame = 0; frame < 3000 && !missionStarted; frame++)
            {
                PlayerLoop.RunFrame();
                missionStarted = FsmHelper.FsmInfo.MissionState != null && FsmHelper.FsmInfo.MissionState.IsActive;
            }

            Assert.True(missionStarted);
            var player = PlayerManager.Instance.Player;
            // Its first session, entered with the game.
            Assert.Equal(1, player.SessionNumber);
            Assert.True(player.Garage.VehiclesSaleInfos.Count > 0);

            // The host takes no input (no quit) before its first 60 frames have run; quitting here would cut StartGame's loading mid-frame.
            PlayerLoop.RunFrames(60);

            // What quitting does: the world container saves the player, and the next start loads it with its progress.
            player.Inventory.Add(ItemType.Money, 1234);
            player.Campaign.Missions[0].CompleteCount = 1;
            var money = player.Inventory.CountOf(ItemType.Money);
            WorldContainer.Instance.SavePlayerState(false);
            PlayerManager.Destroy();
            WorldContainer.LoadSettings();

            var loaded = PlayerManager.Instance.Player;
            Assert.NotSame(player, loaded);
            Assert.Equal(player.UserId, loaded.UserId);
            Assert.Equal(money, loaded.Inventory.CountOf(ItemType.Money));
            Assert.Equal(1, loaded.Campaign.Missions.Single(m => m.Id == "mission_1").CompleteCount);
            Assert.True(loaded.Garage.VehiclesSaleInfos.Single(v => v.Id == "sedan").IsPurchased);
        }
    }

    // A returning player's start (a class of its own: the game starts once per process) updates the config and shows the
    // garage, whose ad button warns when no ad is ready; the host's click on its cars button opens the cars window, and
    // back there, its store button the store.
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
            // The start's update fetched the config from the shipped links (relative to the Resources folder).
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "config.json")));

            // The top panel's ad button with no ad ready: the warning says so in words.
            UnityEngine.Advertisements.Advertisement.SetReady(false);
            PlayerLoop.RunFrame();
            Assert.True(Host.Program.Click("_advertisementButton"));
            PlayerLoop.RunFrames(30);
            var warning = UnityEngine.Object.FindObjectOfType<ParkingMania2.Scripts.UGUI.Managers.MessageManager>().WarningMessageWidget;
            Assert.Contains(warning.GetComponentsInChildren<TMPro.TMP_Text>(true), t => t.text == "No video is available right now");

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

    // A config file in the save folder that cannot be read at a new player's start: the shipped config is taken.
    public class ConfigFileStartTests
    {
        static ConfigFileStartTests()
        {
            GameStart.NewDataFolder("config");
        }

        [Fact]
        public void UnreadableConfigFallsBackToTheShippedOne()
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"), "{\"configurations\": [");
            GameStart.IntoMission();
            Assert.NotNull(GameStart.RunningCampaignMission());
        }
    }

    // A config file in the save folder that is JSON but no config: the shipped config is taken as well.
    public class ConfigShapeStartTests
    {
        static ConfigShapeStartTests()
        {
            GameStart.NewDataFolder("configshape");
        }

        [Fact]
        public void ConfigOfAnotherShapeFallsBackToTheShippedOne()
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"), "[]");
            GameStart.IntoMission();
            Assert.NotNull(GameStart.RunningCampaignMission());
        }
    }

    // A config whose expression cannot be parsed fails to apply at the start: the game's sheet is shown once per retry.
    public class BrokenConfigStartTests
    {
        static BrokenConfigStartTests()
        {
            GameStart.NewDataFolder("brokenconfig");
        }

        [Fact]
        public void ConfigThatFailsToApplyShowsOneSheetPerRetry()
        {
            var config = UnityEngine.Resources.Load<TextAsset>("config").text;
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "config.json"), config.Replace("100+50*mission_pack_index", "100+*mission_pack_index"));
            var sheets = 0;
            Application.logMessageReceived += (message, stack, type) => { if (message.StartsWith("Bug report sheet")) sheets++; };
            GameStart.Boot();
            sheets = 0;
            PlayerLoop.RunFrames(12);
            Assert.InRange(sheets, 6, 13);
        }
    }

    // A new player whose system language has no shipped translation (French) starts in the first shipped language.
    public class UnshippedLanguageStartTests
    {
        static UnshippedLanguageStartTests()
        {
            GameStart.NewDataFolder("french");
        }

        [Fact]
        public void UnshippedSystemLanguageFallsBackToTheFirstShippedOne()
        {
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            GameStart.IntoMission();
            Assert.Equal(LanguageCode.FR, PlayerManager.Settings.Locale);
            Assert.Equal(LanguageCode.EN, Localization.Instance.Language.Code);
        }
    }
}
