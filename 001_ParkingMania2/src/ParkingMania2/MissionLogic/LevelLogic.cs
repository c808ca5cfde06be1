/*
 * Runs one campaign mission at a time in the level. OnMissionStarted looks up the mission id in a
 * name cache that Awake builds. StartMission then closes any running mission, instantiates the
 * cached prefab and shows its briefing. OnMissionFinished records the result and tears the mission
 * down. During play, mission objects register disposables, hidable objects, world object links,
 * required objects and navigation targets through the Add/Remove methods, and CloseMission
 * disposes or clears them. Required objects put the level into a focused mode that hides hidables,
 * parking places and polygons and saves the navigator until the last one is removed.
 */
using UnityEngine;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Vehicles;
using System.Collections.Generic;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.Navigation;
using ParkingMania2.UGUI.World;
using ParkingMania2.Events.Events;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.PrefabManagement;
using ParkingMania2.MissionLogic.Objects;
using ParkingMania2.MissionLogic.Helpers;
using ParkingMania2.Economy.Visualization.Views.MapMarkers;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Award;
using System;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Geometry;

namespace ParkingMania2.MissionLogic
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public class LevelLogic : MonoBehaviour
	{
		/// <summary>
		/// Counts StartMission calls; being static it keeps counting across LevelLogic instances
		/// and is never reset here.
		/// </summary>
		public static int StartedMissionInSession = 0;

		/// <summary>
		/// Roots whose direct children are the mission prefabs; Awake indexes those children by
		/// name.
		/// </summary>
		public List<GameObject> MissionParkPrefabs;

		/// <summary>
		/// Created in Awake as a child of this object; visualizers of a closed mission are moved
		/// here so they outlive the destroyed mission object.
		/// </summary>
		private Transform _destroyLaterRoot;

		[HideInInspector]
		public Transform[] RespawnPositions;
		private const int MissionOdomentrBonus = 75;
		
		/// <summary>
		/// Maps a GameObject name to that object, matched against IMission.Id in OnMissionStarted.
		/// On duplicate names the first entry added wins, so earlier roots in MissionParkPrefabs
		/// take precedence over later ones and over this object's own children.
		/// </summary>
		readonly Dictionary<string,GameObject> _missionCache = new Dictionary<string, GameObject>();

		public MissionState CurrentMissionState
		{
			get;
			private set;
		}
		
		public Mission CurrentMission
		{
			get;
			private set;
		}
		
		public GameObject CurrentMissionPrefab
		{
			get;
			private set;
		}
		
		public ICampaignMission CurrentCampaignMission
		{
			get;
			private set;
		}
		
		public float MissionTime
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Disposed and cleared in CloseMission; null entries are skipped there.
		/// </summary>
		List<IDisposable> _disposables = new List<IDisposable>();
		
		/// <summary>
		/// Filled by AddMissionObject during a mission and handed to the campaign mission only when
		/// it completes.
		/// </summary>
		List<CampaignWorldObjectLink> _missionWorldObjectLinks = new List<CampaignWorldObjectLink>();
		
		private List<HidableObject> _hidables = new List<HidableObject>();
		
		/// <summary>
		/// Non-empty means focused mode is on; the first add enters it and removing the last one
		/// leaves it.
		/// </summary>
		List<Transform> _requiredObjects = new List<Transform>();
		
		List<Polygon> _polygons = new List<Polygon>();
		
		List<ParkingVisualizer> _parkings = new List<ParkingVisualizer>();
		
		/// <summary>
		/// Navigator target and state saved when the first required object is added and written
		/// back when the last is removed.
		/// </summary>
		private Vector3? _navTarget;
		
		private NavigatorState _navState;

		private int _lastRoundDistance;

		private void Awake()
		{
			TorralioLogger.Log("LevelLogic Awake");
			
			_destroyLaterRoot = new GameObject("DestroyLaterRoot").transform;
			_destroyLaterRoot.SetParent(this.transform);
			
			// Each root contributes its direct children, not itself, when it has a Mission
			// component anywhere below it, including inactive ones.
			foreach (var mission in MissionParkPrefabs)
			{
				var missions = mission.GetComponentsInChildren<Mission>(true);
				
				if (missions != null)
				{
					foreach (Transform tr in mission.transform)
					{
						if (!_missionCache.ContainsKey(tr.name))
							_missionCache.Add(tr.name, tr.gameObject);
					}
				}
			}

			// Children of this object are cached after all prefab children, so they never replace
			// a prefab entry of the same name.
			foreach (Transform tr in transform)
			{
				if (!_missionCache.ContainsKey(tr.name))
					_missionCache.Add(tr.name, tr.gameObject);
			}
		}
		
		private void OnDestroy()
		{
			TorralioLogger.Log("LevelLogic OnDestroy");
		}
		
		private void FixedUpdate()
		{
			if (GameInfo.IsPlaying && CurrentMission != null && CurrentMissionState == MissionState.InProgress)
			{
				// Accumulates only while the game is playing and the mission is in progress;
				// InitMission resets it to 0.
				MissionTime += Time.deltaTime;
				
				var odomentr = 0f;

				var distanceRound = Mathf.FloorToInt(odomentr / 1000);
				
				if (_lastRoundDistance < distanceRound)
				{
					new RoundedItemsAward(new ItemsAward(new List<ItemQuantity>{ new ItemQuantity(ItemType.Experience, MissionOdomentrBonus) }, false), false).ApplyAward();

					_lastRoundDistance = distanceRound;
				}
			}
		}
		
		private void StartMission(GameObject mission, IMission blMission)
		{
			// The state stays Stop between closing the old mission and InitMission setting
			// InProgress.
			CurrentMissionState = MissionState.Stop;

			CurrentMissionPrefab = mission;
			
			// Tears down a mission that is still running, if any, before the new one is
			// instantiated.
			CloseMission();
			
			// Set after CloseMission, which reads the previous mission's vehicle and then clears it.
			// Throws if blMission does not implement ICampaignMission.
			CurrentCampaignMission = (ICampaignMission)blMission;
			
			InitMission();

			StartedMissionInSession++;
			_lastRoundDistance = 0;
		}

		private void CompleteMission()
		{
			// A mission that is not running keeps its state.
			if (CurrentMission == null)
				return;
			
			CurrentMissionState = MissionState.Complete;
		}
		
		private void FailMission()
		{
			if (CurrentMission == null)
				return;
			
			CurrentMissionState = MissionState.Fail;
		}
		
		private void CloseMission()
		{
			if(CurrentMission == null)
				return;
			
			// The mission's PlayMaker state machine on its "Content" child is stopped first, so it
			// does not act during the rest of the teardown.
			CurrentMission.transform.Find("Content").GetComponent<PlayMakerFSM>().enabled = false;
			
			// Looks up the view of the campaign mission's vehicle. If that vehicle exists and is
			// not already the player's, the player and the camera are switched to it.
			var view = ViewFactory.GetView<VehicleSaleInfo, IVehicleObjectGameView>(((AbstractMission)CurrentCampaignMission).Vehicle);
			var vehicle = view == null ? null : (Vehicle)view.VehicleObject;
						
			if (vehicle != null && vehicle != WorldContainer.Instance.CurrentPlayerVehicle)
			{
				WorldContainer.Instance.SetPlayerVehicle(vehicle);
				CameraMovement.Instance.SetTargetVehicleObjectGameView(vehicle);
			}
			
			foreach (var disposable in _disposables)
			{
				if(disposable != null)
					disposable.Dispose();
			}
			
			_disposables.Clear();
			_missionWorldObjectLinks.Clear();
			_hidables.Clear();
			_requiredObjects.Clear();
			_polygons.Clear();
			_parkings.Clear();

			// Only active visualizers are collected. Instantiated ones are detached before the
			// mission object is destroyed and get DestroyWhenInvisible under _destroyLaterRoot, so
			// they are not removed together with the mission.
			foreach (var visualizer in CurrentMission.GetComponentsInChildren<BaseVisualizer>(false))
			{
				if (visualizer.IsInstantiated)
				{
					visualizer.transform.SetParent(_destroyLaterRoot, true);
					visualizer.gameObject.AddComponent<DestroyWhenInvisible>();
				}
			}
			
			// Unity's Destroy takes effect at the end of the frame, but CurrentMission is nulled
			// below, so the mission reads as closed at once.
			UnityEngine.Object.Destroy(CurrentMission.gameObject);
			
			WorldMapRender.Instance.ClearMarkers();
			
			if (GameEngine.Instance.NavigationSystem != null)
			{
				GameEngine.Instance.NavigationSystem.ResetAllModifications();
			}
			
			RespawnPositions = null;
			
			CurrentMission = null;
			CurrentCampaignMission = null;
		}
		
		/// <summary>
		/// Stores the resource path, position and Euler rotation as a link. OnMissionFinished
		/// passes these links to the campaign mission only on completion, and CloseMission discards
		/// them.
		/// </summary>
		public void AddMissionObject(ResourceLink resourceLink, Vector3 position, Quaternion rotation)
		{
			_missionWorldObjectLinks.Add(new CampaignWorldObjectLink(
				resourceLink.Path,
				position.ToVector3g(),
				rotation.eulerAngles.ToVector3g()));
		}

		/// <summary>
		/// Hiding stores each object's activeSelf in WasActive and then deactivates it. Showing
		/// reactivates only objects whose WasActive is true, so objects that were already inactive
		/// stay inactive.
		/// </summary>
		public void HideObjects(bool hide = true)
		{
			foreach(var g in _hidables)
			{
				if(hide)
				{
					g.WasActive = g.gameObject.activeSelf;
					g.gameObject.SetActive(false);
				}
				else if (g.WasActive)
				{
					g.gameObject.SetActive(true);
				}
			}
		}
		
		public void RemoveHidableObject(HidableObject go)
		{
			_hidables.Remove(go);
		}
		
		/// <summary>
		/// Null is ignored. The current active state is recorded, so a show without a prior hide
		/// leaves the object as it is.
		/// </summary>
		public void AddHidableObject(HidableObject go)
		{
			if (go == null)
				return;
			_hidables.Add(go);
			go.WasActive = go.gameObject.activeSelf;
		}
		
		public void AddDisposableObject(IDisposable disposable)
		{
			_disposables.Add(disposable);
		}
		
		/// <summary>
		/// The first required object enters focused mode: it saves the navigator target and state,
		/// hides all hidables, and deactivates the mission's active ParkingVisualizers and
		/// Polygons, collected into _parkings and _polygons so the same ones are restored later.
		/// CurrentMission must not be null at that point. Every required object also becomes a
		/// navigation target with a campaign-target marker.
		/// </summary>
		public void AddRequiredObject(Transform obj)
		{
			if (_requiredObjects.Count == 0)
			{
				_navTarget = NavigationSystem.NavigatorTarget;
				_navState = NavigationSystem.NavigatorState;
				HideObjects();
				
				CurrentMission.GetComponentsInChildren<ParkingVisualizer>(false, _parkings);
				CurrentMission.GetComponentsInChildren<Polygon>(false, _polygons);

				foreach(var p in _parkings)
				{
					p.gameObject.SetActive(false);
				}
				
				foreach(var p in _polygons)
				{
					p.gameObject.SetActive(false);
				}
			}

			_requiredObjects.Add(obj);
			AddTarget(obj, ParkingPlaceVisibility.CampaignTarget.ToString(), true);
		}
		
		/// <summary>
		/// Objects not in the list are ignored. Removing the last one leaves focused mode:
		/// hidables, parkings and polygons are shown again, and the saved navigator state and
		/// target are restored.
		/// </summary>
		public void RemoveRequiredObject(Transform obj)
		{
			if(_requiredObjects.Count == 0 || !_requiredObjects.Remove(obj))
				return;

			RemoveTarget(obj);

			if (_requiredObjects.Count == 0)
			{
				HideObjects(false);
				
				foreach(var p in _parkings)
				{
					p.gameObject.SetActive(true);
				}
				
				foreach(var p in _polygons)
				{
					p.gameObject.SetActive(true);
				}
				
				NavigationSystem.NavigatorState = _navState;
				NavigationSystem.NavigatorTarget = _navTarget;
			}
		}
		
		private void InitMission()
		{
			// Leftover target markers are uninitialized and unregistered, and both target lists
			// are cleared, so the new mission starts with no targets.
			_missionWorldObjectLinks.Clear();
			
			_possibleTargetObjects.ForEach(m =>
			{
				if (m != null)
				{
					m.Uninitialize();
					m.Unregister(EntityContainer.Instance);
				}
			});
			
			_possibleTargetObjects.Clear();
			_possibleTargets.Clear();
			
			CurrentMissionState = MissionState.InProgress;
			// Instantiated under this object and renamed to the prefab name, so Mission.Key, which
			// reads the GameObject name, yields the prefab's localization keys.
			CurrentMission = ResourceManager.Instance.Instantiate<Mission>(CurrentMissionPrefab);
			CurrentMission.name = CurrentMissionPrefab.name;
			
			CurrentMission.transform.parent = transform;
			
			// The default of -1 leaves the environment time unchanged.
			if (CurrentMission.SunTimeIndex >= 0)
				GameEngine.Instance.EnvironmentManager.SetCampaignMissionTime(CurrentMission.SunTimeIndex);
			
			var briefing = CurrentMission.BriefingLocalized;
			
			// The briefing is shown only when its localized text is non-empty and a campaign
			// mission is set, and it carries the mission's tag.
			if (!string.IsNullOrEmpty(briefing) && CurrentCampaignMission != null)
			{
				var showCharacterMessageEvent = new ShowCharacterMessageEvent(briefing, CurrentCampaignMission.MissionInfo.Tag);
				GameEventSystem.Instance.AddEvent(showCharacterMessageEvent);
			}
			
			MissionTime = 0;
		}
		
		/// <summary>
		/// On completion the collected world object links go to the campaign mission before
		/// CloseMission clears them. In both cases the mission is then closed and navigation
		/// disabled. The cast throws if mission is not an ICampaignMission.
		/// </summary>
		public void OnMissionFinished(IMission mission, bool completed)
		{
			if (completed)
			{
				CompleteMission();
				_missionWorldObjectLinks.ForEach(((ICampaignMission)mission).AddCampaignWorldObjectLink);
			}
			else
			{
                FailMission();
			}

			CloseMission();
			NavigationSystem.DisableNavigation();
		}
		
		/// <summary>
		/// Starts the cached prefab whose name equals mission.Id; ids with no cached prefab are
		/// ignored, and currentTime is not used.
		/// </summary>
		public void OnMissionStarted(IMission mission, float currentTime)
		{
			GameObject mis;
			_missionCache.TryGetValue(mission.Id, out mis);
			
			if (mis != null)
			{
				StartMission(mis, mission);
			}
		}
		
		/// <summary>
		/// Kept index-aligned with _possibleTargetObjects: entry i there is the marker for target
		/// i, or null when no marker was created.
		/// </summary>
		List<Transform> _possibleTargets = new List<Transform>();
		
		List<SimpleWorldObject> _possibleTargetObjects = new List<SimpleWorldObject>();
		
		/// <summary>
		/// Ignored when no mission runs. The city's possible navigation targets are set only when
		/// this call makes the count 1; for example, adding A and then B leaves them as [A].
		/// </summary>
		public void AddTarget(Transform tr, string iconName = null, bool createMarker = true)
		{
			if (CurrentMission == null)
				return;
			
			_possibleTargets.Add(tr);
			_possibleTargetObjects.Add(createMarker ? CreateSimpleWorldObject(tr, iconName) : null);
			
			if (_possibleTargets.Count == 1 && CurrentMission != null && CurrentCampaignMission != null)
			{
				Economy.City currentCityLogic = PlayerManager.Instance.Player.City;
				currentCityLogic.PossibleNavigationTargets = _possibleTargets.Select(t => t.position.ToVector3g()).ToList();
			}
		}
		
		/// <summary>
		/// Registers and initializes a SimpleWorldObject at the transform's position with the given
		/// icon. It then gets or creates its minimap marker view and adds that view to the player's
		/// marker view when one exists.
		/// </summary>
		private SimpleWorldObject CreateSimpleWorldObject(Transform tr, string iconName)
		{
			SimpleWorldObject result = null;
			var model = new SimpleWorldObject
					{
						Position = tr.position.ToVector3g(),
						IconName = iconName
					};

			result = model;

			result.Register(EntityContainer.Instance);
			result.Initialize();

			var worldMapMarker = ViewFactory.GetOrCreateView<IEntity, ISimpleWorldObjectMiniMapMarkerView>(result);
			
			var playerMarkers = ViewFactory.GetView<IEntity, IPlayerMiniMapMarkersView>(PlayerManager.Instance.Player);
			if (playerMarkers != null)
				playerMarkers.AddSimpleWorldObjectMapMarkerView(worldMapMarker);
			
			return result;
		}
		
		/// <summary>
		/// Removes the first match from both lists at the same index and uninitializes its marker.
		/// If a mission runs and the player's navigation target lies within 1 unit of the removed
		/// target, the city's possible targets are rebuilt from the ones left. For example, a
		/// target at (10,0,5) and a navigation target at (10,0,5.5) are 0.5 apart, which triggers
		/// the rebuild.
		/// </summary>
		public void RemoveTarget(Transform tr)
		{
			var i = _possibleTargets.IndexOf(tr);
			
			if (i == -1)
				return;
			
			if (_possibleTargetObjects[i] != null)
			{
				_possibleTargetObjects[i].Uninitialize();
				_possibleTargetObjects[i].Unregister(EntityContainer.Instance);
			}
			
			_possibleTargets.RemoveAt(i);
			_possibleTargetObjects.RemoveAt(i);

			if (CurrentMission == null)
				return;
			
			var targetVector = tr.position.ToVector3g();
			var navTarget = PlayerManager.Instance.Player.City.PlayerNavigationTarget;
			
			if (navTarget != null)
			{
				var distance = Vector3g.Distance(
									targetVector,
									PlayerManager.Instance.Player.City.PlayerNavigationTarget.Value);
				
				if (distance < 1 && CurrentMission != null && CurrentCampaignMission != null)
				{
		            Economy.City currentCityLogic = PlayerManager.Instance.Player.City;
					currentCityLogic.PossibleNavigationTargets = _possibleTargets.Select(t => t.position.ToVector3g()).ToList();
				}
			}
		}
		
		/// <summary>
		/// Stop is set while missions are switched, InProgress by InitMission, and Complete or Fail
		/// through OnMissionFinished.
		/// </summary>
		public enum MissionState
		{
			Stop,
			InProgress, 
			Complete,
			Fail
		}
	}
}
