using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Containers;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Settings;
using TMPro;
using UniRx;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The game's language as the settings window switches it, the fallbacks of a missing key, a
    // downloaded translation delta, and settings kept across starts.
    public class LocalizationTests
    {
        static LocalizationTests()
        {
            GameStart.NewDataFolder("loc");
            GameStart.BuildScreenMachine();
            WorldContainer.LoadSettings();
        }

        [Fact]
        public void SwitchingLanguageChangesTheTextOfAKey()
        {
            var localization = Localization.Instance;
            localization.GetLanguageByCode(LanguageCode.EN).SetText("tests.buy", "Buy #NUM1# for &tests.car&");
            localization.GetLanguageByCode(LanguageCode.RU).SetText("tests.buy", "Купить #NUM1# за &tests.car&");
            localization.GetLanguageByCode(LanguageCode.EN).SetText("tests.car", "a car");
            PlayerManager.Settings.Locale = LanguageCode.EN;

            var label = new GameObject("label").AddComponent<TextMeshProUGUI>();
            var localized = label.gameObject.AddComponent<LocalizedText>();
            localized.AddParameter("#NUM1#", 3);
            localized.SourceString = "&tests.buy&";
            try
            {
                Assert.Equal("Buy 3 for a car", label.text);
                // What the settings window's language button does.
                PlayerManager.Settings.Locale = LanguageCode.RU;
                Assert.Equal(LanguageCode.RU, localization.Language.Code);
                Assert.Equal("Купить 3 за a car", label.text);
            }
            finally
            {
                PlayerManager.Settings.Locale = LanguageCode.EN;
                UnityEngine.Object.Destroy(label.gameObject);
            }
        }

        [Fact]
        public void MissingKeyFallsBackToEnglishThenDefaultThenKey()
        {
            var localization = Localization.Instance;
            localization.GetLanguageByCode(LanguageCode.EN).SetText("tests.only_en", "English only");
            Assert.Equal("tests.no_such_key", localization.GetLangText("tests.no_such_key"));
            Assert.Equal("Fallback", localization.GetLangText("tests.no_such_key", "Fallback"));
            Assert.Equal("Press tests.no_such_key", TextParameters.LocalizeString("Press &tests.no_such_key&", null));

            PlayerManager.Settings.Locale = LanguageCode.RU;
            try
            {
                Assert.Equal("English only", localization.GetLangText("tests.only_en"));
            }
            finally
            {
                PlayerManager.Settings.Locale = LanguageCode.EN;
            }
        }

        [Fact]
        public void DownloadedDeltaReplacesTheBaseText()
        {
            var localization = Localization.Instance;
            var english = localization.GetLanguageByCode(LanguageCode.EN);
            string key = english.GetKeys().First();
            string baseText = english.GetText(key);
            string file = Path.Combine(Application.persistentDataPath, "delta_test.json");
            File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(new[]
            {
                new Dictionary<string, string> { { "KEY", key }, { "EN", baseText + " (new)" } },
                new Dictionary<string, string> { { "KEY", "tests.delta_only" }, { "EN", "From delta" } },
            }));

            Dictionary<LanguageCode, Language> delta = null;
            new RemoteDeltaLocalizationContainer(new Uri(file).AbsoluteUri).GetDataAsync().Subscribe(d => delta = d);
            for (int i = 0; i < 600 && delta == null; i++)
                PlayerLoop.RunFrame();
            Assert.NotNull(delta);
            try
            {
                localization.ApplyDelta(delta);
                Assert.Equal(baseText + " (new)", localization.GetLangText(key));
                Assert.Equal("From delta", localization.GetLangText("tests.delta_only"));
            }
            finally
            {
                english.SetText(key, baseText);
            }
        }

        [Fact]
        public void SettingsChangeIsReadBackOnTheNextStart()
        {
            // Saving goes through the world container, with the player loaded.
            Assert.NotNull(PlayerManager.Instance.Player);
            if (WorldContainer.Instance == null)
                new GameObject("WorldContainer").AddComponent<WorldContainer>();
            GameSettings settings = PlayerManager.Settings;
            bool sound = !settings.SoundEnabled;
            int quality = settings.GraphicsQuality == 2 ? 3 : 2;
            settings.SoundEnabled = sound;
            settings.GraphicsQuality = quality;
            settings.ControlVehicleSettings.WheelRotateMaxAngle = 720;
            settings.ControlVehicleSettings.TypeControlWheel = EnumControlTypeControlWheel.Rotate;
            settings.CameraSettings.CameraType = EnumCameraType.FreeMove;
            PlayerManager.SaveSettings();

            // The next start loads the settings from the store again.
            PlayerManager.LoadSettings();
            Assert.NotSame(settings, PlayerManager.Settings);
            Assert.Equal(sound, PlayerManager.Settings.SoundEnabled);
            Assert.Equal(quality, PlayerManager.Settings.GraphicsQuality);
            Assert.Equal(720, PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngle);
            Assert.Equal(EnumControlTypeControlWheel.Rotate, PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel);
            Assert.Equal(EnumCameraType.FreeMove, PlayerManager.Settings.CameraSettings.CameraType);
        }
    }
}
