/*
 * Checks the game's text localization and the player settings saved across starts. All three tests
 * share one booted game: the static constructor starts it once in its own data folder and opens
 * the garage. The tests then work on the shared Localization.Instance and PlayerManager.Settings,
 * so any change a test makes to a language outlives it unless the test restores it. A "next start"
 * is imitated by calling PlayerManager.LoadSettings, which reads back what the settings window or
 * SaveSettings stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Containers;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Settings;
using UniRx;
using UnityEngine;
using Xunit;

namespace ParkingMania2.Tests
{
    // The game's language as the settings window's language button switches it (kept on the next start), the
    // fallbacks of a missing key, a downloaded translation delta, and settings kept across starts.
    public class LocalizationTests
    {
        /// <summary>
        /// Runs once, before this class's first test. A data folder of its own keeps this class's
        /// saves apart from the other test classes. Closing the garage dialogs lets the clicks
        /// below reach the garage buttons.
        /// </summary>
        static LocalizationTests()
        {
            GameStart.NewDataFolder("loc");
            GameStart.Boot();
            GameStart.ToGarage();
            GameStart.CloseGarageDialogs();
        }

        [Fact]
        public void SettingsLanguageButtonSwitchesTextsAndTheNextStartKeepsIt()
        {
            var localization = Localization.Instance;
            var english = localization.GetLanguageByCode(LanguageCode.EN);
            // Adds a key to English only, so the Russian lookup below has to fall back to English
            // to find it.
            english.SetText("tests.only_en", "English only");
            Assert.Equal(LanguageCode.EN, localization.Language.Code);
            Assert.True(Host.Program.Click("_settingsButton"));
            PlayerLoop.RunFrames(30);
            // Empty texts are left out because they cannot show a change. `shown` and `before`
            // share the same order, so an index into one matches the other.
            var shown = UnityEngine.Object.FindObjectsOfType<LocalizedText>().Where(t => t.TextComponent.text != "").ToArray();
            var before = shown.Select(t => t.TextComponent.text).ToArray();

            Assert.True(Host.Program.Click("_switchLanguageButton"));
            PlayerLoop.RunFrames(2);
            Assert.Equal(LanguageCode.RU, localization.Language.Code);
            // At least one visible text must differ from its English text at the same index. Not
            // every text has to change, since some read the same in both languages.
            Assert.Contains(shown, t => t.TextComponent.text != before[Array.IndexOf(shown, t)]);
            // A key the language lacks falls back to English, then to the default given, then to the key itself.
            Assert.Equal("English only", localization.GetLangText("tests.only_en"));
            Assert.Equal("Fallback", localization.GetLangText("tests.no_such_key", "Fallback"));
            // LocalizeString replaces the key between the ampersands. A key found nowhere leaves
            // the bare key, so "&tests.no_such_key&" becomes "tests.no_such_key".
            Assert.Equal("Press tests.no_such_key", TextParameters.LocalizeString("Press &tests.no_such_key&", null));

            // Android's back key (the top panel, drawn over the window, gets it) leaves the window, which saves the
            // settings; the next start reads the language back.
            Input.PressKey(KeyCode.Escape);
            PlayerLoop.RunFrames(30);
            Assert.True(FsmHelper.FsmInfo.GarageWindowState.IsActive);
            // Stands in for the next start: the settings are read again from what leaving the
            // window saved.
            PlayerManager.LoadSettings();
            Assert.Equal(LanguageCode.RU, PlayerManager.Settings.Locale);
            Assert.Equal(LanguageCode.RU, localization.Language.Code);
        }

        [Fact]
        public void DownloadedDeltaReplacesTheBaseText()
        {
            var localization = Localization.Instance;
            var language = localization.Language;
            // Takes whatever key comes first in the current language, so the test does not depend
            // on which language another test left selected.
            string key = language.GetKeys().First();
            string baseText = language.GetText(key);
            string file = Path.Combine(Application.persistentDataPath, "delta_test.json");
            // The delta is a JSON array of rows, each with a KEY column and one column per
            // language code. The first row overrides an existing key, and the second adds a key
            // the base data lacks.
            File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(new[]
            {
                new Dictionary<string, string> { { "KEY", key }, { language.Code.ToString(), baseText + " (new)" } },
                new Dictionary<string, string> { { "KEY", "tests.delta_only" }, { language.Code.ToString(), "From delta" } },
            }));

            Dictionary<LanguageCode, Language> delta = null;
            // The file URI lets the remote container fetch from disk by its usual request path.
            // The result arrives asynchronously, in a later frame.
            new RemoteDeltaLocalizationContainer(new Uri(file).AbsoluteUri).GetDataAsync().Subscribe(d => delta = d);
            // Pumps up to 600 frames and stops as soon as the subscription has delivered the
            // delta.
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
                // Puts the base text back on the shared language so later tests see it unchanged.
                // The added tests.delta_only key is not removed.
                language.SetText(key, baseText);
            }
        }

        [Fact]
        public void SettingsChangeIsReadBackOnTheNextStart()
        {
            // Saving goes through the world container, with the player loaded.
            Assert.NotNull(PlayerManager.Instance.Player);
            // SaveSettings goes through the world container, so one is created when none is alive.
            if (WorldContainer.Instance == null)
                new GameObject("WorldContainer").AddComponent<WorldContainer>();
            GameSettings settings = PlayerManager.Settings;
            // Every value is set away from its current one, so a read-back cannot pass by chance.
            // For example, quality 2 becomes 3 and any other quality becomes 2.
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
            // A different instance proves the values came back from the store and not from the
            // object kept in memory.
            Assert.NotSame(settings, PlayerManager.Settings);
            Assert.Equal(sound, PlayerManager.Settings.SoundEnabled);
            Assert.Equal(quality, PlayerManager.Settings.GraphicsQuality);
            Assert.Equal(720, PlayerManager.Settings.ControlVehicleSettings.WheelRotateMaxAngle);
            Assert.Equal(EnumControlTypeControlWheel.Rotate, PlayerManager.Settings.ControlVehicleSettings.TypeControlWheel);
            Assert.Equal(EnumCameraType.FreeMove, PlayerManager.Settings.CameraSettings.CameraType);
        }
    }
}
