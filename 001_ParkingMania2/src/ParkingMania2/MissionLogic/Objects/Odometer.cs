/*
 * Measures how far the player's current vehicle has travelled and fires one PlayMaker event once
 * that exceeds a set distance. Vehicle DistanceTravelled callbacks add to _currentDistance, and
 * the subscription moves when WorldContainer reports a new player vehicle. A state machine sets
 * Fsm, DistanceReachedEvent and Distance, then activates the object. Update then polls each frame,
 * sends the event and deactivates. Finishing a mission calls Reset, which hides the object and
 * restores the defaults.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Vehicles;
using HutongGames.PlayMaker;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public class Odometer : MonoBehaviour
    {
        private static Odometer _instance;
        private static bool _isInited;
        [HideInInspector] public float Distance;
        [HideInInspector] public FsmEvent DistanceReachedEvent;
        [HideInInspector] public Fsm Fsm;
        private float _currentDistance;

        /// <summary>
        /// Finds or creates the shared instance, creating at most once because _isInited is never
        /// cleared. Awake runs during AddComponent, since the new object is still active at that
        /// point.
        /// </summary>
        public static Odometer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<Odometer>();
                }

                if (_instance == null && !_isInited)
                {
                    _isInited = true;
                    _instance = new GameObject("Odometer").AddComponent<Odometer>();
                    _instance.gameObject.SetActive(false);
                    _instance.transform.parent = GameEngine.Instance.transform;
                }

                return _instance;
            }
        }

        public float CurrentDistance
        {
            get { return _currentDistance; }
        }

        public void Reset()
        {
            gameObject.SetActive(false);
            Fsm = null;
            DistanceReachedEvent = null;
            // 10 is the default threshold a mission overrides before activating the object.
            Distance = 10.0f;
            _currentDistance = 0.0f;
        }

        private void Awake()
        {
            _instance = this;
            // Subscribes both to vehicle changes and to the vehicle present right now, so distance
            // is counted whether or not a change event ever arrives.
            WorldContainer.Instance.CurrentPlayerVehicleChanged += OnCurrentPlayerVehicleChanged;
            Vehicle vehicle = WorldContainer.Instance.CurrentPlayerVehicle;

            if (vehicle != null)
            {
                vehicle.DistanceTravelled += UpdateDistance;
            }

            PlayerManager.Instance.Player.City.MissionFinished += OnMissionFinished;
            Reset();
        }

        private void OnCurrentPlayerVehicleChanged(Vehicle newVehicle, Vehicle oldVehicle)
        {
            if (newVehicle != null)
            {
                newVehicle.DistanceTravelled += UpdateDistance;
            }

            if (oldVehicle != null)
            {
                oldVehicle.DistanceTravelled -= UpdateDistance;
            }
        }

        private void OnDestroy()
        {
            // With no WorldContainer, every unsubscription is skipped, including MissionFinished.
            if (WorldContainer.Instance == null) return;
            Vehicle vehicle = WorldContainer.Instance.CurrentPlayerVehicle;

            if (vehicle != null)
            {
                vehicle.DistanceTravelled -= UpdateDistance;
            }

            WorldContainer.Instance.CurrentPlayerVehicleChanged -= OnCurrentPlayerVehicleChanged;
            PlayerManager.Instance.Player.City.MissionFinished -= OnMissionFinished;
        }

        private void Update()
        {
            // The comparison is strict: with Distance 10, a total of exactly 10.0 does not fire,
            // but 10.2 does. Deactivating in SendEvent stops Update, so the event is sent once per
            // activation.
            if (CurrentDistance > Distance && !FsmEvent.IsNullOrEmpty(DistanceReachedEvent))
            {
                SendEvent(DistanceReachedEvent);
            }
        }

        private void UpdateDistance(Vector3g position, float angle, float distance)
        {
            // This tests the component's own enabled flag, not whether its GameObject is active,
            // so distance keeps adding up while the object is hidden.
            if (enabled)
            {
                _currentDistance += distance;
            }
        }

        private void SendEvent(FsmEvent fsmEvent)
        {
            Fsm.Event(fsmEvent);
            gameObject.SetActive(false);
        }

        private void OnMissionFinished(IMission mission, bool arg3)
        {
            Reset();
        }
    }
}
