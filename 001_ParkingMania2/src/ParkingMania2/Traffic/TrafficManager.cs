/*
 * Spawns, reuses and removes AI traffic vehicles inside the traffic link grid of the current
 * location. Initialize sorts the active children of CarsPrefab by vehicle type and skips any whose
 * name is a car id in the last loaded config. It then builds the link grid and warms the engine's
 * vehicle pool. While in game, each fixed step updates the grid and may place the spawn checker at
 * a random spawn point. A vehicle with a free skin and a TrafficAI can then spawn, and vehicles
 * that have left the outer bounds are removed. Controllers are pooled, and Clear runs on disable
 * and whenever the game status leaves Game or GamePause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.Geometry;
using ParkingMania2.PrefabManagement;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.Upgrades;
using ParkingMania2.Waypoints;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ParkingMania2.Traffic
{
  public class TrafficManager : MonoBehaviour, ILocationSystem
  {
    /// <summary>
    /// Below 2 live vehicles a spawn is attempted without a roll, and there are never more than 7;
    /// each attempt comes at least 1 second of fixed time after the last successful spawn.
    /// </summary>
    private const int MaximumTrafficVehicles = 7;
    private const int MinimumTrafficVehicles = 2;
    private const float MinimumSpawnDeltaTime = 1f;
    public Transform SpawnedVehiclesRoot;
    public GameObject CarsPrefab;
    /// <summary>
    /// A prefab listed under several types gets a separate VehiclePrefabInfo in each array, each
    /// with its own skin bookkeeping.
    /// </summary>
    private Dictionary<VehicleTypeEnum, VehiclePrefabInfo[]> _vehiclesByType;
    /// <summary>
    /// Live traffic vehicles; removal is by index, so later entries shift down one slot.
    /// </summary>
    private List<VehicleSpawnInfo> _spawnedVehicles = new List<VehicleSpawnInfo>();
    /// <summary>
    /// Pool of controllers; one whose ControlledVehicle is null is free for reuse by GetController.
    /// </summary>
    private List<IVehicleController> _trafficControllers;
    private TrafficLinksGrid _trafficLinksGrid;
    private SpawnPlace _spawnPlace;
    /// <summary>
    /// Scales the per-step spawn probability once the minimum vehicle count is reached.
    /// </summary>
    private float _globalSpawnChance = 0.5f;
    /// <summary>
    /// Fixed time of the last successful spawn, which sets both the spawn interval and the growing
    /// spawn chance.
    /// </summary>
    private float _lastSpawnTime;
    private int _spawnedVehicleCount;
    private Transform _aiRootTransform;
    private Transform _trafficManagerRoot;

    /// <summary>
    /// Both area checks go to the grid, which is null before Initialize, after Unitialize and for a
    /// null location.
    /// </summary>
    public bool CheckInsideVisibleArea(Vector3 point)
    {
      return _trafficLinksGrid.CheckInsideVisibleArea(point);
    }

    public bool CheckInsideOuterArea(Vector3 point)
    {
      return _trafficLinksGrid.CheckInsideOuterArea(point);
    }

    /// <summary>
    /// Event subscriptions made here are undone in OnDestroy; the TrafficManager/AIs hierarchy
    /// holds the pooled controllers and the spawn checker.
    /// </summary>
    private void Awake()
    {
      GameInfo.GameStatusChanged += GameInfoOnGameStatusChanged;
      PlayerManager.Instance.Player.City.MissionFinished += OnMissionFinished;
      _trafficManagerRoot = new GameObject("TrafficManager").transform;
      _trafficManagerRoot.parent = transform;
      var aisGameObject = new GameObject("AIs");
      aisGameObject.transform.parent = _trafficManagerRoot;
      _aiRootTransform = aisGameObject.transform;
    }

    private void FixedUpdate()
    {
      if (CameraMovement.Instance != null && _trafficLinksGrid != null && GameInfo.IsInGame)
      {
        _trafficLinksGrid.Update();
        if (_lastSpawnTime + MinimumSpawnDeltaTime < Time.fixedTime)
        {
          // The spawn checker is reset on every attempt, whether or not a point is used this step.
          _spawnPlace.Reset();
          _spawnedVehicleCount = _spawnedVehicles.Count;
          int spawnPointsCount = _trafficLinksGrid.SpawnPoints.Count;
          if (_spawnedVehicleCount < MaximumTrafficVehicles && spawnPointsCount > 0)
          {
            int spawnPointIndex = Random.Range(0, spawnPointsCount);
            // Math.Sign reduces the waypoint's chance to -1, 0 or 1, so a point whose chance is 0
            // or negative yields 0 or less. For example, 1 with 3 seconds elapsed and 4 spawn
            // points gives 3/4 = 0.75, and times the 0.5 global chance that is a 0.375
            // probability.
            float spawnChance = (Math.Sign(_trafficLinksGrid.SpawnPoints[spawnPointIndex].waypoint.TrafficSpawnChance)
                                 * (Time.fixedTime - _lastSpawnTime))/spawnPointsCount;
            if (_spawnedVehicleCount < MinimumTrafficVehicles || Random.value <= (spawnChance*_globalSpawnChance))
            {
              AddSpawnPlace(_trafficLinksGrid.SpawnPoints[spawnPointIndex]);
              // The time only advances on success, so a blocked or failed spawn lets the elapsed
              // time, and with it the chance, keep growing.
              if (SpawnVehicle())
              {
                _lastSpawnTime = Time.fixedTime;
              }
            }
          }
        }

        // Culling runs every fixed step, even when no spawn is attempted.
        RemoveOuterVehicles();
      }
    }

    private void OnDisable()
    {
      Clear();
    }

    private void OnDestroy()
    {
      GameInfo.GameStatusChanged -= GameInfoOnGameStatusChanged;
      PlayerManager.Instance.Player.City.MissionFinished -= OnMissionFinished;
    }

    public void Initialize(Location location, WaypointsRoot waypointsRoot)
    {
      // A null location leaves the grid null, so FixedUpdate stays idle until a later Initialize.
      Clear();
      if (location == null)
      {
        _trafficLinksGrid = null;
        return;
      }

      var transform = CarsPrefab.transform;
      _vehiclesByType = new Dictionary<VehicleTypeEnum, VehiclePrefabInfo[]>();
      // Prefabs whose object name equals a CarId from the last config are excluded from traffic.
      var spawnBlackList = ConfigHelper.LastSuccessConfig.cars.Select(c => c.CarId).ToList();
      foreach (VehicleTypeEnum vehicleType in Enum.GetValues(typeof (VehicleTypeEnum)))
      {
        var prefabList = new List<VehicleResourceLink>();
        for (int i = 0; i < transform.childCount; i++)
        {
          var go = transform.GetChild(i).gameObject;
          if (!go.activeSelf)
          {
            continue;
          }

          // Each active child needs a VehicleResourceLink component.
          var vehicleLink = go.GetComponent<VehicleResourceLink>();
          if (spawnBlackList.Contains(vehicleLink.name))
            continue;
          foreach (VehicleTypeEnum type in vehicleLink.VehicleTypes)
          {
            if (type == vehicleType)
            {
              prefabList.Add(vehicleLink);
            }
          }
        }
        // Every enum value gets an entry, possibly an empty array, so the lookup in AddSpawnPlace
        // always finds the key.
        _vehiclesByType.Add(vehicleType, prefabList.Select(v => new VehiclePrefabInfo(v)).ToArray());
      }

      InitInnerObjects();
      _trafficLinksGrid = new TrafficLinksGrid();
      _trafficLinksGrid.Initialize(waypointsRoot);

      // Activating and at once deactivating vehicles fills the engine pool, at most
      // MaxNumberOfObjectToCreate in all, taking index i of each type per round at y -10000. With
      // a limit of 3 and types of 2 and 4 prefabs, this activates A[0], B[0], then A[1].
      var vehiclePoolWarmupRootObject = new GameObject("TrafficVehiclesPoolWarmup").transform;
      vehiclePoolWarmupRootObject.transform.parent = _trafficManagerRoot;
      for (int times = GameEngine.Instance.Pool.MaxNumberOfObjectToCreate, i = 0
          ; i < GameEngine.Instance.Pool.MaxNumberOfObjectToCreate && times > 0
          ; i++)
      {
        foreach (var pair in _vehiclesByType)
        {
          if (i < pair.Value.Length)
          {
            bool isNew;
            var vehicle = GameEngine.Instance.ActivateVehicle(pair.Value[i].Vehicle
                                                              , new Vector3(0, -10000, 0), Quaternion.identity
                                                              , vehiclePoolWarmupRootObject, out isNew);

            GameEngine.Instance.DeactivateVehicle(vehicle);
            times--;
          }
          if (times == 0)
            break;
        }
      }
    }

    /// <summary>
    /// Nulling the grid keeps FixedUpdate idle until the next Initialize.
    /// </summary>
    public void Unitialize(Location location, WaypointsRoot waypointsRoot)
    {
      _trafficLinksGrid = null;
      Clear();
    }

    /// <summary>
    /// The spawn checker and the controller list are created once, and later Initialize calls reuse
    /// them.
    /// </summary>
    private void InitInnerObjects()
    {
      if (_spawnPlace == null)
      {
        var spawnedCollision = new GameObject("FreePlaceCheckingCollider");
        spawnedCollision.transform.parent = _trafficManagerRoot;
        _spawnPlace = spawnedCollision.AddComponent<SpawnPlace>();
      }

      if (_trafficControllers == null)
      {
        _trafficControllers = new List<IVehicleController>();
      }
    }

    /// <summary>
    /// Moves and turns the spawn checker to the point and unblocks it. It picks a random prefab of
    /// the waypoint's random traffic type that still has a free skin, and SpawningVehicle is null
    /// when none has one.
    /// </summary>
    private void AddSpawnPlace(TrafficLinksGrid.SpawnPoint spawnPoint)
    {
      _spawnPlace.SpawnPoint = spawnPoint;
      _spawnPlace.transform.position = spawnPoint.position;
      _spawnPlace.transform.LookAt(spawnPoint.lookAtPoint);
      _spawnPlace.Blocked = false;
      var spawningVehicleType = _spawnPlace.SpawnPoint.waypoint.GetRandomTrafficType();
      _spawnPlace.SpawningVehicle = _vehiclesByType[spawningVehicleType]
        .Where(v=>v.AvailableSkinCount > 0)
        .OrderBy(v => Random.value)
        .FirstOrDefault();
    }

    private VehicleSpawnInfo GetSpawnedVehicleInfo(VehicleTypeEnum vehicleType)
    {
      return _spawnedVehicles
        .Where(info => info.Status == VehicleSpawnStatus.OutOfPlayingArea
                       && info.Vehicle.VehicleTypes.Contains(vehicleType))
        .OrderBy(info => Random.Range(1, 100))
        .FirstOrDefault();
    }

    /// <summary>
    /// Returns false when the checker is not ready, the chosen prefab has no free skin or the
    /// engine returns no vehicle, and true only after the vehicle is registered.
    /// </summary>
    private bool SpawnVehicle()
    {
      if (_spawnPlace.ReadyForSpawn())
      {
        var prefabInfo = _spawnPlace.SpawningVehicle;
        if (prefabInfo.AvailableSkinCount == 0)
          return false;
        bool isVehicleNew;

        // The direction is flattened to the XZ plane so the vehicle spawns upright, facing the
        // look-at point.
        var dir = _spawnPlace.SpawnPoint.lookAtPoint - _spawnPlace.SpawnPoint.position;
        dir.y = 0;

        var vehicle = GameEngine.Instance.ActivateVehicle(_spawnPlace.SpawningVehicle.Vehicle
                                                          , _spawnPlace.SpawnPoint.position
                                                          , Quaternion.LookRotation(dir, Vector3.up)
                                                          , SpawnedVehiclesRoot
                                                          , out isVehicleNew);
        if (vehicle == null)
          return false;
        foreach (var bodyCollider in vehicle.VehiclePhysics.BodyColliders)
        {
          bodyCollider.gameObject.layer = Layers.LayerTrafficVehicles;

        }

        var spawnInfo = new VehicleSpawnInfo(vehicle)
        {
          VehicleName = prefabInfo.VehicleName
        };
        // The skin is chosen before AddSkin, so it excludes skins already on the road. For a
        // prefab without skins SkinId stays 0 and AvailableSkinCount drops from 1 to 0, so at most
        // one such vehicle is live at a time.
        SetRandomAppearance(spawnInfo, prefabInfo);
        AttachAI(spawnInfo.Vehicle, _spawnPlace.SpawnPoint);
        _spawnedVehicles.Add(spawnInfo);
        prefabInfo.AddSkin(spawnInfo.SkinId);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Prefers the controller already bound to this vehicle, then any free one, and only then
    /// creates a TrafficAI named from the AI root's child count; the result is always bound and
    /// enabled.
    /// </summary>
    private IVehicleController GetController(IVehicle vehicle)
    {
      var controller = _trafficControllers.FirstOrDefault(controller1 => controller1.ControlledVehicle == vehicle);
      if (controller == null)
      {
        controller = _trafficControllers.FirstOrDefault(controller1 => controller1.ControlledVehicle == null);
        if (controller == null)
        {
          var aiGameObject = new GameObject("AI" + _aiRootTransform.childCount);
          aiGameObject.transform.parent = _aiRootTransform;
          controller = aiGameObject.AddComponent<TrafficAI>();
          _trafficControllers.Add(controller);
        }
      }
      controller.ControlledVehicle = vehicle;
      controller.Enabled = true;
      return controller;
    }

    /// <summary>
    /// Without SkinUpgrade components the vehicle gets a random light tint, each channel in 0.7 to
    /// 1. Otherwise a random unused skin index is stored in SkinId and installed; First needs one
    /// free index, and AddSpawnPlace only picks prefabs with AvailableSkinCount above 0.
    /// </summary>
    private void SetRandomAppearance(VehicleSpawnInfo vehicleInfo, VehiclePrefabInfo prefabInfo)
    {
      var vehicle = vehicleInfo.Vehicle;
      var skins = vehicle.Transform.GetComponents<SkinUpgrade>();
      if (skins.Length == 0)
      {
        if (vehicle.VehicleMaterialProperty != null)
        {
          vehicle.VehicleMaterialProperty.Color = new Color(Random.Range(0.7f, 1), Random.Range(0.7f, 1),
                                                            Random.Range(0.7f, 1), 1f);
        }
        return;
      }

      vehicleInfo.SkinId = Enumerable.Range(0, skins.Length)
                                     .Where(n => !prefabInfo.UsedSkins.Contains(n))
                                     .OrderBy(n => Random.value).First();
      vehicle.InstallUpgrade((SkinUpgrade) skins[vehicleInfo.SkinId]);
    }

    /// <summary>
    /// Gives the controller a new TrafficWay starting at the spawn point with a 0.1 reached radius,
    /// then has every TrafficAI in the pool run RemoveVehicle for this vehicle.
    /// </summary>
    private void AttachAI(IVehicle vehicle, TrafficLinksGrid.SpawnPoint spawnPoint)
    {
      var controller = GetController(vehicle);
      if (controller is TrafficAI)
      {
        var way = new TrafficWay(spawnPoint);
        way.ReachedRadius = 0.1f;
        (controller as TrafficAI).Way = way;
      }
      foreach (var c in _trafficControllers)
      {
        if (c is TrafficAI)
        {
          (c as TrafficAI).RemoveVehicle(vehicle);
        }
      }
    }

    /// <summary>
    /// Frees only the first controller bound to the vehicle and clears its way, so GetController
    /// can hand it out again.
    /// </summary>
    private void DetachAI(IVehicle vehicle)
    {
      foreach (var controller in _trafficControllers)
      {
        if (controller.ControlledVehicle == vehicle)
        {
          controller.ControlledVehicle = null;
          controller.Enabled = false;
          if (controller is TrafficAI)
          {
            (controller as TrafficAI).Way = null;
          }
          break;
        }
      }
    }

    /// <summary>
    /// Detaches the AI, returns the vehicle to the engine pool while the engine exists, releases
    /// its skin on the prefab info found by name, then drops the entry. Callers looping by index
    /// step back one.
    /// </summary>
    private void RemoveVehicle(int vehicleIndex)
    {
      DetachAI(_spawnedVehicles[vehicleIndex].Vehicle);
      if (GameEngine.Instance)
      {
        GameEngine.Instance.DeactivateVehicle(_spawnedVehicles[vehicleIndex].Vehicle);
      }
      var prefabInfo = GetPrefabInfoByName(_spawnedVehicles[vehicleIndex].VehicleName);
      if (prefabInfo != null)
      {
        prefabInfo.RemoveSkin(_spawnedVehicles[vehicleIndex].SkinId);
      }
      _spawnedVehicles.RemoveAt(vehicleIndex);
    }

    /// <summary>
    /// Searches the type arrays in dictionary order and returns the first info with that name, or
    /// null.
    /// </summary>
    private VehiclePrefabInfo GetPrefabInfoByName(string name)
    {
      return _vehiclesByType.Values
        .Select(a => a.FirstOrDefault(v=>v.VehicleName.Equals(name)))
        .FirstOrDefault(v => v != null);
    }

    private void RemoveOuterVehicles()
    {
      for (int i = 0; i < _spawnedVehicles.Count; i++)
      {
        if (!GeometryUtility.TestPlanesAABB(_trafficLinksGrid.OuterBounds, _spawnedVehicles[i].Vehicle.VehiclePhysics.Bounds))
        {
          RemoveVehicle(i);
          // Stepping back keeps the entry that shifted into slot i from being skipped.
          i--;
        }
      }
    }

    public void RemoveVehiclesNearPlayer()
    {
      if (!GameInfo.IsInGame)
      {
        return;
      }
      // For a player 4 long and a traffic car 5 long the limit is 2 + 2.5 + 1 = 5.5, squared
      // 30.25, so cars whose centre is within 5.5 units are removed. Comparing squared values
      // avoids a square root.
      float playerLen = WorldContainer.Instance.CurrentPlayerVehicle.VehiclePhysics.Length/2;
      Vector3 playerPosition = WorldContainer.Instance.CurrentPlayerVehicle.transform.position;
      for (int i = 0; i < _spawnedVehicles.Count; i++)
      {
        float dist = playerLen + _spawnedVehicles[i].Vehicle.VehiclePhysics.Length/2;
        dist += 1; //safe area
        dist *= dist;
        var vehicleTransform = _spawnedVehicles[i].Vehicle.Transform;
        if ((playerPosition - vehicleTransform.position).sqrMagnitude <= dist)
        {
          RemoveVehicle(i);
          i--;
        }
      }
    }

    public void Clear()
    {
      // Repeatedly removing index 0 releases every vehicle through RemoveVehicle, so skins and
      // controllers are returned too.
      while (_spawnedVehicles.Count > 0)
      {
        RemoveVehicle(0);
      }
      _spawnedVehicles.Clear();
      if (_spawnPlace != null)
      {
        _spawnPlace.Reset();
      }
    }

    /// <summary>
    /// Re-enables the component after a mission ends; disabling had cleared traffic through
    /// OnDisable.
    /// </summary>
    private void OnMissionFinished(Economy.Missions.IMission arg1, bool arg2)
    {
      enabled = true;
    }

    private static System.Random _random = new System.Random();


    /// <summary>
    /// Pausing keeps the vehicles in place, and any other status clears them.
    /// </summary>
    private void GameInfoOnGameStatusChanged(GameStatus gameStatus, GameStatus prevStatus)
    {
      if (gameStatus == GameStatus.Game
          || gameStatus == GameStatus.GamePause)
      {
        return;
      }
      Clear();
    }
  }
}
