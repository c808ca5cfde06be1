/*
 * Loads or creates the single game player and its settings, registers the player in the entity
 * container, applies the game config, and recovers from failures through a bug report sheet.
 * Instance lazily builds a manager and runs Init, which loads the "Player" entity, migrates it
 * against its raw save data, fetches the config, creates a fresh player with the new-player reward
 * when none was loaded, registers it, applies the config and then raises PlayerLoaded. A failure
 * at load, config fetch or config apply clears the container, shows the sheet and returns;
 * CompleteCallback then runs Init again. Static accessors such as Garage and City go through
 * Instance, so reading them may trigger a load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Core.Helpers;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign;
using SRDebugger;
using SRDebugger.Internal;
using SRDebugger.Services;
using SRF.Service;
using UnityEngine;
using ParkingMania2.Settings;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Items;
using FullSerializer;

namespace ParkingMania2.Economy
{
    public class PlayerManager
    {
        public const string PlayerID = "Player";

        /// <summary>
        /// Игровая версия
        /// </summary>
        public static string CurrentVersion = "1.0.0";

        /// <summary>
        /// Возвращает код версии, для сравнения между собои
        /// </summary>
        public static int GetCurrentVersionHash()
        {
            // For "1.0.0" the parts are [1, 0, 0] and the loop gives ((0*31+1)*31+0)*31+0 = 961.
            var versionParts = CurrentVersion.Split('.');
            // A part that does not parse counts as 0, so "1.x.2" hashes the same as "1.0.2".
            var versionNumbers = versionParts.Select(part => int.TryParse(part, out var number) ? number : 0).ToArray();
            var hash = 0;
            for (var i = 0; i < versionNumbers.Length; i++)
                hash = hash * 31 + versionNumbers[i];
            return hash;
        }

        private static PlayerManager _instance;
        private Player _player;
        private static GameSettings _settings;
        /// <summary>
        /// True while a bug report sheet is pending; Init returns at once while it is set, and
        /// CompleteCallback and Destroy clear it.
        /// </summary>
        private static bool _showReport;

        /// <summary>
        /// Коды локализации
        /// </summary>
        public static Dictionary<SystemLanguage, LanguageCode> LanguageCodes = new Dictionary<SystemLanguage, LanguageCode>
        {
            {SystemLanguage.Russian, LanguageCode.RU},
            {SystemLanguage.Ukrainian, LanguageCode.RU},
            {SystemLanguage.Belarusian, LanguageCode.RU},
            {SystemLanguage.French, LanguageCode.FR},
            {SystemLanguage.Italian, LanguageCode.IT},
            {SystemLanguage.German, LanguageCode.DE},
            {SystemLanguage.Spanish, LanguageCode.ES},
            {SystemLanguage.Portuguese, LanguageCode.PT},
        };

        /// <summary>
        /// Instance assigns the manager before Init runs, so this stays true after a failed Init
        /// even though Player is null.
        /// </summary>
        public static bool IsInited { get { return _instance != null; } }

        /// <summary>
        /// Возвращает текущий менеждер игрока
        /// </summary>
        public static PlayerManager Instance
        {
            get
            {
                // Assigned before Init so that calls to Instance made during Init, for example
                // from PlayerLoaded handlers, get this manager instead of building another.
                if (_instance == null)
                {
                    _instance = new PlayerManager();
                    _instance.Init();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Создает игрока, если экземпляр не инициализирован
        /// </summary>
        /// <param name="newPlayer">Можно передать игрока, который будет использоваться для создания PlayerManager</param>
        public static void CreateInstance(Player newPlayer = null)
        {
            if (_instance == null)
            {
                _instance = new PlayerManager();
                // With no player given this loads the save; with a player it skips loading and
                // uses that object.
                _instance.Init(newPlayer == null, newPlayer);
            }
        }

        /// <summary>
        /// Убивает игрока
        /// </summary>
        public static void Destroy()
        {
            if (_instance == null)
                return;

            // Returns without clearing _instance, so a manager whose Init failed stays the
            // instance.
            if(_instance._player == null)
                return;

            try
            {
                if(PlayerBeforeUnloaded != null)
                    PlayerBeforeUnloaded(_instance._player);

                _instance._player.Uninitialize();
                _instance._player.Unregister(EntityContainer.Instance);
            }
            catch (Exception e)
            {
                // If unloading throws, every model in the container is unregistered and the
                // serializer is reset, so the next load starts from an empty state.
                TorralioLogger.Exception(e);
                var excs = EntityContainer.Instance.SafeUnregisterAllModels();
                foreach (var exc in excs)
                    TorralioLogger.Exception(exc);
                JsonSerializer.Reset();
            }

            _showReport = false;
            _instance = null;
        }

        /// <summary>
        /// Вызывается при загрузке игрока
        /// </summary>
        public static event Action<Player, bool> PlayerLoaded;

        /// <summary>
        /// Вызывается перед выгрузкой игрока
        /// </summary>
        public static event Action<Player> PlayerBeforeUnloaded;

        /// <summary>
        /// Позволяет получить файл, описывающий игрока
        /// </summary>
        public Player Player { get { return _player; } }

        /// <summary>
        /// Позволяет получить файл, описывающий компанию игрока
        /// </summary>
        public static Campaign Campaign { get { return Instance.Player.Campaign; } }

        /// <summary>
        /// Позволяет получить файл, описывающий гараж игрока
        /// </summary>
        public static Garage Garage { get { return Instance.Player.Garage; } }

        /// <summary>
        /// Позволяет получить файл, описывающий город игрока
        /// </summary>
        public static City City { get { return Instance.Player.City; } }

        /// <summary>
        /// Позволяет получить файл, описывающий выбранный автомобиль
        /// </summary>
        public static VehicleSaleInfo SelectedVehicleSaleInfo { get { return Instance.Player.Garage.SelectedVehicleInfo; } }

        /// <summary>
        /// Позволяет получить файл, описывающий настройки игрока
        /// </summary>
        public static GameSettings Settings { get { return _settings; } }

        /// <summary>
        /// Происходит при необходимости сохранения файлов игрока
        /// </summary>
        public static void SaveSettings()
        {
            WorldContainer.Instance.SavePlayerState(true);
        }

        /// <summary>
        /// Вызывается после загрузки файлов игрока
        /// </summary>
        public static event Action<GameSettings, GameSettings> SettingsLoaded;

        public static void LoadSettings()
        {
            var oldSettings = _settings;
            // Falls back to a clone of the project defaults when there is no persistence service,
            // the load fails or it yields null; only in that case is the locale taken from the
            // system language.
            if (EntityContainer.Instance.PersistanceService == null
                || !EntityContainer.Instance.PersistanceService.TryLoad(nameof(GameSettings), out _settings)
                || _settings == null)
            {
                _settings = ProjectSettings.Instance.GameSettings.Clone();
                LanguageCode code;
                // Languages missing from LanguageCodes keep the default locale; for example
                // Ukrainian maps to RU.
                if (LanguageCodes.TryGetValue(Application.systemLanguage, out code))
                {
                    try
                    {
                        // Wrapped so a failing locale change is only logged and the default
                        // settings are still used.
                        _settings.Locale = code;
                    }
                    catch (Exception e)
                    {
                        TorralioLogger.Exception("LoadSettings, change locale exception", e);
                    }
                }
            }

            try
            {
                // Handlers get the new and the previous settings; the previous value is null on
                // the first load. Handler errors are logged, not rethrown.
                if (SettingsLoaded != null)
                    SettingsLoaded(_settings, oldSettings);
            }
            catch (Exception e)
            {
                TorralioLogger.Exception("LoadSettings on event SettingsLoaded exception", e);
            }
        }

        /// <summary>
        /// Сбрасывает настройки текущего игрока
        /// </summary>
        public static void ClearSettings()
        {
            var oldSettings = _settings;
            // Unlike LoadSettings, this neither reads persistence nor catches handler exceptions.
            _settings = ProjectSettings.Instance.GameSettings.Clone();
            if (SettingsLoaded != null)
                SettingsLoaded(_settings, oldSettings);
        }

        private void Init(bool loadPlayer = true, Player newPlayer = null)
        {
            // Blocks any new load while a bug report sheet from an earlier failure is still open.
            if (_showReport)
                return;

            Player player = null;
            if (loadPlayer)
            {
                try
                {
                    // GetOrLoadEntity registers a loaded player; migration then works on the raw
                    // save data and may return a different object.
                    player = EntityContainer.Instance.GetOrLoadEntity(PlayerID) as Player;
                    var rawData = EntityContainer.Instance.PersistanceService.LoadRawFsDataByEntityId(PlayerID);
                    player = MigrationManager.MigratePlayer(player, rawData);
                }
                catch (Exception e)
                {
                    TorralioLogger.Exception(e);
                    // The container and serializer are cleared before the sheet is shown, so the
                    // retry starts from nothing.
                    var excs = EntityContainer.Instance.SafeUnregisterAllModels();
                    foreach (var exc in excs)
                        TorralioLogger.Exception(exc);
                    JsonSerializer.Reset();

                    var resultLoadPlayerNextTime = false;
                    var message = "player local data is corrupted and will be erased including progress";
                    // A save from a newer version is kept and loaded again next time; any other
                    // error makes the next Init start a fresh player.
                    if (e is MigrationHigherSaveVersionException)
                    {
                        message = "player local data has higher save version, please update application, or make clean installation";
                        resultLoadPlayerNextTime = true;
                    }

                    TorralioLogger.WarnFormat("ShowBugReportSheet, message: {0} loadPlayerNextTime: {1}", message, resultLoadPlayerNextTime);
                    _showReport = true;
                    // The sheet's result is passed to CompleteCallback, which sends a report on
                    // failure and then retries Init.
                    SRDebug.Instance.ShowBugReportSheet(result =>
                    {
                        CompleteCallback(result, message, resultLoadPlayerNextTime);
                    }, false, message);
                    // Returns with _player still null; the instance remains set until the callback
                    // finishes.
                    return;
                }
            }
            else if (newPlayer != null)
            {
                player = newPlayer;
            }

            Config.Config configContainer = null;
            try
            {
                configContainer = ConfigManager.ConfigContainer.GetData();
            }
            catch (Exception e)
            {
                TorralioLogger.Exception(e);
                var excs = EntityContainer.Instance.SafeUnregisterAllModels();
                foreach (var exc in excs)
                    TorralioLogger.Exception(exc);
                JsonSerializer.Reset();

                // Config errors retry loading the saved player next time, since the save itself
                // was not at fault.
                var resultLoadPlayerNextTime = true;
                var message = "config data corrupted, please make clean installation";
                TorralioLogger.WarnFormat("ShowBugReportSheet, message: {0} loadPlayerNextTime: {1}", message, resultLoadPlayerNextTime);
                _showReport = true;
                SRDebug.Instance.ShowBugReportSheet(result =>
                {
                    CompleteCallback(result, message, resultLoadPlayerNextTime);
                }, false, message);
                return;
            }

            var itemManager = new ItemManager();
            configContainer.Update(itemManager);

            // A null player here means nothing was loaded or passed in, so a new one is made with
            // the fixed id "Player" and the config's reward items.
            if (player == null)
            {
                _player = new Player();
                _player.SetId(PlayerID);
                _player.CreationTime = DateTime.UtcNow;
                // A new player starts with the config's new player reward.
                foreach (var reward in configContainer.GlobalVariables.NewPlayerReward)
                    _player.Inventory.Add(reward);
            }
            else
            {
                _player = player;
            }

            // True only when a new Player was created just above; a loaded or passed-in player is
            // the same reference. This value reaches PlayerLoaded as its second argument.
            var insertNewPlayer = !ReferenceEquals(_player, player);

            // The player is registered before the config is applied, so a failed apply must
            // unregister it again through Destroy.
            _player.Register(EntityContainer.Instance);

            try
            {
                ConfigHelper.Apply(configContainer);
            }
            catch (Exception e)
            {
                TorralioLogger.Exception(e);
                // Clears the last applied config, then Destroy unregisters the player and clears
                // _instance; the manager is set back as the instance with no player so the pending
                // callback retries on it.
                ConfigHelper.LastSuccessConfig = null; 
                Destroy();
                _instance = this;
                _player = null;

                var resultLoadPlayerNextTime = true;
                var message = "config apply failed, please make clean installation";
                TorralioLogger.WarnFormat("ShowBugReportSheet, message: {0} loadPlayerNextTime: {1}", message, resultLoadPlayerNextTime);
                _showReport = true;
                SRDebug.Instance.ShowBugReportSheet(result =>
                {
                    CompleteCallback(result, message, resultLoadPlayerNextTime);
                }, false, message);
                return;
            }

            // Raised only when loading, config fetch and config apply all succeeded.
            if(PlayerLoaded != null)
                PlayerLoaded(_player, insertNewPlayer);
        }

        private void CompleteCallback(bool success, string message, bool loadPlayerNextTime = false)
        {
            // Cleared first so the Init call at the end is not stopped by its own guard.
            _showReport = false;

            if (!success)
            {
                try
                {
                    // When the sheet reports no success, a report with the message, console log
                    // and system information is sent directly; any error there is swallowed so the
                    // retry below still runs.
                    var _bugReportService = SRServiceManager.GetService<IBugReportService>();
                    var report = new BugReport();
                    report.Email = SystemInfo.deviceName;
                    report.UserDescription = message;
                    report.ConsoleLog = Service.Console.AllEntries.ToList();
                    report.SystemInformation = SRServiceManager.GetService<ISystemInformationService>().CreateReport(false);
                    report.ScreenshotData = null;
                    _bugReportService.SendBugReport(report, null, null);
                }
                catch
                {
                    // ignored
                }
            }

            // A false argument creates a fresh player; true attempts to load the save again. The
            // reload always runs on this manager, which stayed the instance while the sheet was
            // shown.
            _instance = this;
            Init(loadPlayerNextTime);
        }
    }
}
