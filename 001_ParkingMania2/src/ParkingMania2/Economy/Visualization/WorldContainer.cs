using System;
using System.Text;
using FullSerializer;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Economy.Persistance.Prefs;
using ParkingMania2.PrefabManagement;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.Upgrades;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    /// <summary>
    /// Holds the player's world, living in the UI_Manager scene for the whole run: the vehicle the
    /// player drives, the vehicle and upgrade objects made for the views, the preview stage, the
    /// player's clock and saving the player.
    /// </summary>
    public class WorldContainer : MonoBehaviour
    {
        private static WorldContainer _instance;

        /// <summary>
        /// Children are the vehicles of the game, each named by its car id: a vehicle prefab, or a
        /// resource link to one as in the traffic manager's cars prefab.
        /// </summary>
        [SerializeField]
        private GameObject _vehiclesPrefab;

        [SerializeField]
        private GameObject _previewRoot;

        [SerializeField]
        private PreviewCamera _previewCamera;

        private Vehicle _currentPlayerVehicle;
        private bool _sessionEntered;
        private DateTime? _pauseTime;

        public static WorldContainer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<WorldContainer>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Handlers receive the new vehicle, then the previous one.
        /// </summary>
        public event Action<Vehicle, Vehicle> CurrentPlayerVehicleChanged;

        public Vehicle CurrentPlayerVehicle
        {
            get { return _currentPlayerVehicle; }
        }

        /// <summary>
        /// Stage where vehicle previews are photographed.
        /// </summary>
        public GameObject PreviewRoot
        {
            get { return _previewRoot; }
        }

        public PreviewCamera PreviewCamera
        {
            get { return _previewCamera; }
        }

        /// <summary>
        /// Sets up the player's storage (PlayerPrefs) and loads the player's settings; the player
        /// itself is loaded on first use of PlayerManager.
        /// </summary>
        public static void LoadSettings()
        {
            PlayerMetaInfo.Initialize();
            EntityContainer.Instance.SetPersistanceStorage(new PrefsPersistanceStorage());
            PlayerManager.LoadSettings();
        }

        #region Unity messages

        private void Awake()
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// The player's clock runs in real time. The session is entered once the game has reached
        /// the menu or the city, and again on every return from the background, with the time away.
        /// </summary>
        private void Update()
        {
            if (!PlayerManager.IsInited || PlayerManager.Instance.Player == null)
                return;

            var player = PlayerManager.Instance.Player;
            if (!_sessionEntered)
            {
                if (GameInfo.CurrentState.GameStatus == GameStatus.None)
                    return;
                _sessionEntered = true;
                var timeAway = player.LastSaveTime.HasValue ? Math.Max(0.0, (DateTime.UtcNow - player.LastSaveTime.Value).TotalSeconds) : 0.0;
                player.UpdateTime(true, (float) timeAway);
                return;
            }
            player.UpdateTime(false, Time.unscaledDeltaTime);
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                _pauseTime = DateTime.UtcNow;
                SavePlayerState(true);
            }
            else if (_pauseTime.HasValue && _sessionEntered && PlayerManager.IsInited && PlayerManager.Instance.Player != null)
            {
                PlayerManager.Instance.Player.UpdateTime(true, (float) (DateTime.UtcNow - _pauseTime.Value).TotalSeconds);
                _pauseTime = null;
            }
        }

        private void OnApplicationQuit()
        {
            SavePlayerState(false);
        }

        #endregion

        /// <summary>
        /// The player drives the vehicle and the location's camera, where one is loaded, follows it; null
        /// leaves both without one.
        /// </summary>
        public void SetPlayerVehicle(Vehicle vehicle)
        {
            var oldVehicle = _currentPlayerVehicle;
            if (oldVehicle == vehicle)
                return;
            _currentPlayerVehicle = vehicle;
            if (CameraMovement.Instance != null)
                CameraMovement.Instance.SetTargetVehicleObjectGameView(vehicle);
            if (CurrentPlayerVehicleChanged != null)
            {
                CurrentPlayerVehicleChanged(vehicle, oldVehicle);
            }
        }

        /// <summary>
        /// Starts a job: the player's freeride job mission is selected and the selected vehicle is
        /// teleported to its start.
        /// </summary>
        public void StartJob()
        {
            var player = PlayerManager.Instance.Player;
            var mission = player.GetJobMission(false);
            if (mission == null)
            {
                TorralioLogger.Warn("WorldContainer: no job mission for " + player.Garage.SelectedVehicleInfo.Id);
                return;
            }
            FsmHelper.FsmInfo.SelectedMissionState.Mission = mission;
            GameEventSystem.Instance.AddEvent(new TeleportToMissionControlEvent(player.Garage.SelectedVehicleInfo, mission));
        }

        /// <summary>
        /// Saves the player, its settings and its meta info to the player's storage; with
        /// saveToCloud the save is also sent to the cloud when the player may save there.
        /// </summary>
        public void SavePlayerState(bool saveToCloud)
        {
            var service = EntityContainer.Instance.PersistanceService;
            if (service == null || !PlayerManager.IsInited || PlayerManager.Instance.Player == null)
                return;

            var player = PlayerManager.Instance.Player;
            var start = Time.realtimeSinceStartup;

            if (PlayerManager.Settings != null)
            {
                service.Save(KeysHolder.GameSettingsKey, PlayerManager.Settings);
            }

            var saver = JsonSerializer.Saver;
            saver.Reset();
            saver.AddEntity(player);
            // The player goes first, then whatever its saving queued.
            do
            {
                EntityContainer.Instance.SaveEntity(saver.Current);
            } while (saver.MoveNext());

            service.Save(KeysHolder.PlayerMetaInfoKey, PlayerMetaInfo.BuildMetaInfo(player));
            service.PersistanceStorage.SaveAll();
            TorralioLogger.LogFormat("WorldContainer: player saved in {0} ms", 1000f * (Time.realtimeSinceStartup - start));

            if (saveToCloud && AmazonMobileAnalytics.Instance != null && AmazonMobileAnalytics.Instance.CanSavePlayer)
            {
                SavePlayerToCloud(service);
            }
        }

        /// <summary>
        /// The cloud save holds what was just saved of the player, its meta info and its settings,
        /// as stored, in the shape AmazonMobileAnalytics reads back.
        /// </summary>
        private static void SavePlayerToCloud(IPersistanceService service)
        {
            var save = fsData.CreateDictionary();
            foreach (var key in new[] { "Player" + service.JsonKey, KeysHolder.PlayerMetaInfoKey, KeysHolder.GameSettingsKey })
            {
                if (service.PersistanceStorage.HasString(key))
                    save.AsDictionary[key] = service.PersistanceStorage.ReadFsData(key);
            }
            // The cloud file holds the save as base64 text, and SavePlayer takes the file's bytes
            // as base64.
            var file = Convert.ToBase64String(Encoding.UTF8.GetBytes(fsJsonPrinter.CompressedJson(save)));
            AmazonMobileAnalytics.Instance.SavePlayer(Convert.ToBase64String(Encoding.UTF8.GetBytes(file)));
        }

        #region Vehicle objects

        /// <summary>
        /// A new vehicle object of that car id, under this container, or null for an unknown id.
        /// </summary>
        public Vehicle CreateVehicleObject(string id)
        {
            var link = _vehiclesPrefab != null ? _vehiclesPrefab.transform.Find(id) : null;
            if (link == null)
            {
                TorralioLogger.Error("WorldContainer: no vehicle " + id);
                return null;
            }
            var vehicle = ResourceManager.Instance.Instantiate<Vehicle>(link.gameObject);
            if (vehicle != null)
            {
                vehicle.name = id;
                vehicle.transform.SetParent(transform, true);
            }
            return vehicle;
        }

        /// <summary>
        /// A new object of that vehicle upgrade, under this container, or null.
        /// </summary>
        public AbstractUpgrade CreateVehicleUpgradeObject(string id)
        {
            var prefab = GetVehicleUpgradeObjectPrefab(id);
            if (prefab == null)
                return null;
            var upgrade = Instantiate(prefab, transform);
            upgrade.name = id;
            return upgrade;
        }

        /// <summary>
        /// The prefab of that vehicle upgrade, loaded from the upgrade's resource path.
        /// </summary>
        public AbstractUpgrade GetVehicleUpgradeObjectPrefab(string id)
        {
            VehicleUpgrade upgrade;
            if (!EntityContainer.Instance.TryGetModelById(id, out upgrade) || string.IsNullOrEmpty(upgrade.ResourcePath))
            {
                TorralioLogger.Error("WorldContainer: no upgrade object for " + id);
                return null;
            }
            return Resources.Load<AbstractUpgrade>(upgrade.ResourcePath);
        }

        #endregion
    }
}
