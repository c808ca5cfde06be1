/*
 * Watches the player vehicle's speed in km/h against a lower and an upper limit and reports the
 * result to a PlayMaker state machine. A state machine sets Fsm, the limits and any of four events
 * (outside, inside, higher, lower), then activates the object. Update checks the speed every
 * in-game frame. Each event is sent at most once, because SendEvent clears the field that held it.
 * Finishing a mission resets everything and hides the object.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Engine;
using ParkingMania2.Vehicles;
using HutongGames.PlayMaker;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public class SpeedLimit : MonoBehaviour
    {
        private static SpeedLimit _instance;
        private static bool _isInited;
        [HideInInspector] public bool HideAfterEvent;
        [HideInInspector] public float HigherLimit;
        [HideInInspector] public FsmEvent HigherEvent;
        [HideInInspector] public FsmEvent InsideEvent;
        [HideInInspector] public float LowerLimit;
        [HideInInspector] public FsmEvent LowerEvent;
        [HideInInspector] public FsmEvent OutsideEvent;
        [HideInInspector] public Fsm Fsm;
        public bool IsVisible;

        /// <summary>
        /// Finds or creates the shared instance; creation happens at most once, and Awake runs
        /// during AddComponent.
        /// </summary>
        public static SpeedLimit Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<SpeedLimit>();
                }

                if (_instance == null && !_isInited)
                {
                    _isInited = true;
                    _instance = new GameObject("SpeedLimit").AddComponent<SpeedLimit>();
                    _instance.gameObject.SetActive(false);
                    _instance.transform.parent = GameEngine.Instance.transform;
                }

                return _instance;
            }
        }

        public void Reset()
        {
            gameObject.SetActive(false);
            HideAfterEvent = true;
            Fsm = null;
            OutsideEvent = null;
            InsideEvent = null;
            HigherEvent = null;
            LowerEvent = null;
            // The ±10000 defaults leave effectively no limit, so only events a caller sets can
            // fire.
            HigherLimit = 10000;
            LowerLimit = -10000;
            IsVisible = false;
        }

        private void Awake()
        {
            _instance = this;
            PlayerManager.Instance.Player.City.MissionFinished += OnMissionFinished;
            Reset();
        }

        private void OnDestroy()
        {
            PlayerManager.Instance.Player.City.MissionFinished -= OnMissionFinished;
        }

        private void Update()
        {
            if (!GameInfo.IsInGame) return;

            Vehicle vehicle = WorldContainer.Instance.CurrentPlayerVehicle;
            // GetDirSpeed is multiplied by 3.6, the m/s to km/h factor.
            float vehicleSpeed = vehicle.GetDirSpeed() * 3.6f;
            // Both limits are exclusive: with HigherLimit 60, a speed of exactly 60 counts as
            // inside.
            bool isHigher = vehicleSpeed > HigherLimit;
            bool isLower = vehicleSpeed < LowerLimit;

            // The checks are independent, so one frame can send two events. With limits 20..60 and
            // a speed of 70, OutsideEvent and then HigherEvent both go out, since deactivating
            // does not stop the current Update.
            if(isHigher || isLower)
            {
                if (!FsmEvent.IsNullOrEmpty(OutsideEvent))
                    SendEvent(ref OutsideEvent);
            }

            if(!isHigher && !isLower)
            {
                if (!FsmEvent.IsNullOrEmpty(InsideEvent))
                    SendEvent(ref InsideEvent);
            }

            if(isHigher)
            {
                if (!FsmEvent.IsNullOrEmpty(HigherEvent))
                    SendEvent(ref HigherEvent);
            }

            if(isLower)
            {
                if (!FsmEvent.IsNullOrEmpty(LowerEvent))
                    SendEvent(ref LowerEvent);
            }
        }

        /// <summary>
        /// Passing by ref lets this null the caller's field, so the same event is not resent next
        /// frame. HideAfterEvent defaults to true after Reset.
        /// </summary>
        private void SendEvent(ref FsmEvent fsmEvent)
        {
            if(HideAfterEvent)
            {
                gameObject.SetActive(false);
            }

            Fsm.Event(fsmEvent);
            fsmEvent = null;
        }

        private void OnMissionFinished(IMission mission, bool arg3)
        {
            Reset();
        }
    }
}
