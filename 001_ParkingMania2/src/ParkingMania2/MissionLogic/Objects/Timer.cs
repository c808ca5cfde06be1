/*
 * Counts a mission time limit down in real frame time and sends a PlayMaker timeout event once it
 * drops below zero. A state machine sets Fsm, TimeLeft, TimeOutEvent and optionally an FsmFloat,
 * then activates the object. Each in-game frame, Update lowers TimeLeft, mirrors it into that
 * variable and checks for timeout. The component follows the current player across loads,
 * re-subscribing to that player's city MissionFinished, which hides and resets it.
 */
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy;
using ParkingMania2.Engine;
using HutongGames.PlayMaker;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Objects
{
    public class Timer : MonoBehaviour
    {
        private static Timer _instance;
        private static bool _isInited;
        [HideInInspector] public bool Visible;
        [HideInInspector] public float TimeLeft;
        [HideInInspector] public FsmEvent TimeOutEvent;
        [HideInInspector] public Fsm Fsm;
        [HideInInspector] public FsmFloat TimeLeftVariable;

        /// <summary>
        /// Unlike the other shared objects here, this one deactivates the GameObject before
        /// AddComponent. Awake, and with it Reset and the player subscriptions, therefore runs only
        /// when the object is first activated. Creation happens at most once.
        /// </summary>
        public static Timer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<Timer>();
                }

                if (_instance == null && !_isInited)
                {
                    _isInited = true;
                    GameObject go = new GameObject("Timer");
                    go.SetActive(false);
                    _instance = go.AddComponent<Timer>();
                    _instance.transform.parent = GameEngine.Instance.transform;
                }

                return _instance;
            }
        }

        /// <summary>
        /// Reset does not hide the object; OnMissionFinished deactivates it separately.
        /// </summary>
        public void Reset()
        {
            Fsm = null;
            TimeOutEvent = null;
            TimeLeftVariable = null;
            TimeLeft = 10.0f;
            Visible = true;
        }

        private void Awake()
        {
            _instance = this;
            SubscribePlayerEvents(PlayerManager.Instance.Player);
            PlayerManager.PlayerLoaded += OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded += OnPlayerBeforeUnloaded;
            Reset();
        }

        private void OnDestroy()
        {
            PlayerManager.PlayerLoaded -= OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded -= OnPlayerBeforeUnloaded;
            UnsubscribePlayerEvents(PlayerManager.Instance.Player);
        }

        private void Update()
        {
            if (!GameInfo.IsInGame) return;
            // With no TimeOutEvent set, TimeLeft keeps falling below zero and the variable keeps
            // following it.
            TimeLeft -= Time.deltaTime;

            if (TimeLeftVariable != null)
            {
                TimeLeftVariable.Value = TimeLeft;
            }

            // Strictly below zero: TimeLeft 0.01 minus a 0.02 frame gives -0.01 and fires, while
            // exactly 0 does not.
            if(TimeLeft < 0.0f && !FsmEvent.IsNullOrEmpty(TimeOutEvent))
            {
                SendEvent(TimeOutEvent);
            }
        }

        private void SendEvent(FsmEvent fsmEvent)
        {
            // Deactivating stops Update, so the timeout is sent only once even though the event
            // field is not cleared.
            gameObject.SetActive(false);
            Fsm.Event(fsmEvent);
        }

        private void SubscribePlayerEvents(IPlayer player)
        {
            if (player == null) return;
            player.City.MissionFinished += OnMissionFinished;
        }

        private void UnsubscribePlayerEvents(IPlayer player)
        {
            if (player == null) return;
            player.City.MissionFinished -= OnMissionFinished;
        }

        /// <summary>
        /// Moves the MissionFinished subscription off a player about to unload; OnPlayerLoaded adds
        /// it to the new one.
        /// </summary>
        private void OnPlayerBeforeUnloaded(Economy.Existing.Player player)
        {
            UnsubscribePlayerEvents(player);
        }

        private void OnPlayerLoaded(Economy.Existing.Player player, bool isNew)
        {
            SubscribePlayerEvents(player);
        }

        private void OnMissionFinished(IMission mission, bool arg3)
        {
            gameObject.SetActive(false);
            Reset();
        }
    }
}
