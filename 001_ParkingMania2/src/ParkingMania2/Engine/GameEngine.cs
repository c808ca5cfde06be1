using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.City;
using ParkingMania2.Crowd;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Persistance;
using ParkingMania2.MissionLogic;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.Navigation;
using ParkingMania2.PrefabManagement;
using ParkingMania2.Traffic;
using ParkingMania2.Vehicles;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ParkingMania2.Engine
{
    /// <summary>
    /// Root of the game world, living in the UI_Manager scene for the whole run. It holds the
    /// managers that outlive a location (sound, environment, crowd, vehicle pool, materials, level
    /// logic) and reaches the systems of the loaded location through its StaticsRoot. It changes
    /// the location: a location is a scene of the same name, loaded additively, whose StaticsRoot
    /// brings up its chunk loader, navigation and traffic.
    /// </summary>
    public class GameEngine : MonoBehaviour
    {
        /// <summary>
        /// Resources path of the level logic prefab (mission templates) shipped with the game.
        /// </summary>
        public const string LocalLevelLogicPath = "Prefabs/LevelLogic";

        private static GameEngine _instance;
        private static IPersistanceService _resourcePersistanceService;
        private static List<Location> _locations;

        [SerializeField]
        private SoundManager _soundManager;
        [SerializeField]
        private EnvironmentManager _environmentManager;
        [SerializeField]
        private MaterialsDamage _materialsDamage;
        [SerializeField]
        private CrowdManager _crowdManager;
        [SerializeField]
        private Pool _pool;

        private LevelLogic _levelLogic;
        private StaticsRoot _locationStaticRoot;
        private string _locationName;

        /// <summary>
        /// Raised with the new location name, or null when the location is left.
        /// </summary>
        public static event Action<string> LocationNameChanged;

        public static GameEngine Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<GameEngine>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Data shipped with the game (config, languages, locations), read from Resources.
        /// </summary>
        public static IPersistanceService ResourcePersistanceService
        {
            get
            {
                if (_resourcePersistanceService == null)
                {
                    _resourcePersistanceService = new PersistanceService(new ResourcesPersistanceStorage());
                }
                return _resourcePersistanceService;
            }
        }

        #region Managers

        public SoundManager SoundManager
        {
            get { return _soundManager; }
        }

        public EnvironmentManager EnvironmentManager
        {
            get { return _environmentManager; }
        }

        public MaterialsDamage MaterialsDamage
        {
            get { return _materialsDamage; }
        }

        public CrowdManager CrowdManager
        {
            get { return _crowdManager; }
        }

        public Pool Pool
        {
            get { return _pool; }
        }

        public LevelLogic LevelLogic
        {
            get { return _levelLogic; }
        }

        #endregion

        #region Location systems

        /// <summary>
        /// Root of the loaded location, null while no location is loaded.
        /// </summary>
        public StaticsRoot LocationStaticRoot
        {
            get { return _locationStaticRoot; }
        }

        public string LocationName
        {
            get { return _locationName; }
        }

        public TrafficManager TrafficManager
        {
            get { return _locationStaticRoot != null ? _locationStaticRoot.TrafficManager : null; }
        }

        public DynamicMapLoader DynamicMapLoader
        {
            get { return _locationStaticRoot != null ? _locationStaticRoot.DynamicMapLoader : null; }
        }

        public INavigationSystem NavigationSystem
        {
            get { return _locationStaticRoot != null ? _locationStaticRoot.NavigationSystem : null; }
        }

        #endregion

        private void Awake()
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            StaticsRoot.Loaded += OnStaticsRootLoaded;
            PlayerManager.PlayerLoaded += OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded += OnPlayerBeforeUnloaded;
        }

        private void OnDestroy()
        {
            StaticsRoot.Loaded -= OnStaticsRootLoaded;
            PlayerManager.PlayerLoaded -= OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded -= OnPlayerBeforeUnloaded;
            if (_instance == this)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// A location scene announces its root on Awake and null when it is destroyed.
        /// </summary>
        private void OnStaticsRootLoaded(StaticsRoot staticsRoot)
        {
            _locationStaticRoot = staticsRoot;
        }

        /// <summary>
        /// The level logic runs the city's campaign missions: it starts and ends their templates.
        /// </summary>
        private void OnPlayerLoaded(Player player, bool isNew)
        {
            player.City.MissionStarted += OnMissionStarted;
            player.City.MissionFinished += OnMissionFinished;
        }

        private void OnPlayerBeforeUnloaded(Player player)
        {
            player.City.MissionStarted -= OnMissionStarted;
            player.City.MissionFinished -= OnMissionFinished;
        }

        private void OnMissionStarted(IMission mission)
        {
            if (_levelLogic != null && mission is ICampaignMission)
                _levelLogic.OnMissionStarted(mission, mission.StartTime);
        }

        private void OnMissionFinished(IMission mission, bool completed)
        {
            if (_levelLogic != null && mission is ICampaignMission)
                _levelLogic.OnMissionFinished(mission, completed);
        }

        /// <summary>
        /// The location of that name from the shipped locations data, or null.
        /// </summary>
        public static Location GetLocationByName(string name)
        {
            if (_locations == null)
            {
                List<Location> locations;
                if (!ResourcePersistanceService.TryLoad(KeysHolder.LocationsKey, out locations) || locations == null)
                {
                    TorralioLogger.Error("GameEngine: locations data '" + KeysHolder.LocationsKey + "' not loaded");
                    return null;
                }
                _locations = locations;
            }
            return _locations.FirstOrDefault(location => location != null && location.Name == name);
        }

        /// <summary>
        /// Replaces the level logic with the one shipped in Resources.
        /// </summary>
        public void LoadLocalLevelLogic()
        {
            var prefab = Resources.Load<LevelLogic>(LocalLevelLogicPath);
            if (prefab == null)
            {
                TorralioLogger.Error("GameEngine: no level logic at " + LocalLevelLogicPath);
                return;
            }
            if (_levelLogic != null)
            {
                Destroy(_levelLogic.gameObject);
            }
            _levelLogic = Instantiate(prefab, transform);
            _levelLogic.name = prefab.name;
            TorralioLogger.Log("GameEngine: local level logic loaded");
        }

        #region Vehicles

        public Vehicle ActivateVehicle(VehicleResourceLink vehicleLink, Vector3 position, Quaternion rotation, Transform parent, out bool isInstantiated)
        {
            return _pool.Activate(vehicleLink, position, rotation, parent, out isInstantiated);
        }

        public void DeactivateVehicle(IVehicle vehicle)
        {
            _pool.DeActivate(vehicle);
        }

        #endregion

        #region Location change

        /// <summary>
        /// Leaves the current location (its chunks, then its scene) and loads the named one; null
        /// only leaves. Yields progress from 0 to 1, one value per frame, for the loading screen.
        /// The new location is ready when its chunks have loaded and, one frame apart, its
        /// navigation and traffic have started.
        /// </summary>
        public IEnumerator<float> IEChangeLocation(string locationName)
        {
            if (locationName == _locationName)
            {
                yield return 1f;
                yield break;
            }

            if (_locationName != null)
            {
                var unload = UnloadLocation();
                while (unload.MoveNext())
                {
                    yield return unload.Current * 0.5f;
                }
            }

            if (locationName == null)
            {
                yield return 1f;
                yield break;
            }

            var load = LoadLocation(locationName);
            while (load.MoveNext())
            {
                yield return 0.5f + load.Current * 0.5f;
            }
        }

        private IEnumerator<float> UnloadLocation()
        {
            var root = _locationStaticRoot;
            if (root != null)
            {
                var loader = root.DynamicMapLoader;
                if (loader != null && loader.ChunkLoader != null)
                {
                    var chunks = loader.ChunkLoader.UnloadAllChunks();
                    while (chunks.MoveNext())
                    {
                        yield return chunks.Current * 0.9f;
                    }
                }
                // The location scene goes with its root; StaticsRoot tears its systems down on
                // destroy.
                Destroy(root.transform.root.gameObject);
            }
            // Pooled vehicles lived in the location and go with it.
            _pool.Clear();
            SetLocationName(null);
            // Destroyed objects are gone at the end of this frame.
            yield return 1f;
        }

        private IEnumerator<float> LoadLocation(string locationName)
        {
            var location = GetLocationByName(locationName);
            var operation = SceneManager.LoadSceneAsync(locationName, LoadSceneMode.Additive);
            if (operation == null)
            {
                TorralioLogger.Error("GameEngine: location scene " + locationName + " not found");
                yield return 1f;
                yield break;
            }
            while (!operation.isDone)
            {
                yield return operation.progress * 0.2f;
            }

            SetLocationName(locationName);

            var loader = DynamicMapLoader;
            while (loader != null && loader.ChunkLoader != null && !loader.ChunkLoader.IntantLoadCompleted)
            {
                yield return 0.2f + 0.7f * LoadedChunksPart(location);
            }

            // StaticsRoot starts navigation one frame after the loader and traffic one frame
            // after that.
            yield return 0.95f;
            yield return 1f;
        }

        private static float LoadedChunksPart(Location location)
        {
            if (location == null || location.Chunks == null || location.Chunks.Length == 0)
                return 1f;
            return location.Chunks.Count(chunk => chunk.ChunkRoot != null) / (float) location.Chunks.Length;
        }

        private void SetLocationName(string locationName)
        {
            _locationName = locationName;
            TorralioLogger.Log("GameEngine: location " + (locationName ?? "none"));
            if (LocationNameChanged != null)
            {
                LocationNameChanged(locationName);
            }
        }

        #endregion
    }
}
