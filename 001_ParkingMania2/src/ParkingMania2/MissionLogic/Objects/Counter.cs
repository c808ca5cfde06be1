/*
 * Holds a progress counter with a title key, a current value and a required value. Each setter
 * raises its change event only when the value really changes. Instance returns the last awoken
 * Counter, else one found in the scene, else one it creates once. Awake subscribes to the current
 * player's City.MissionFinished and moves that subscription when players load or unload. Any
 * finished mission deactivates and resets the counter.
 */
using System;
using UnityEngine;
using ParkingMania2.Engine;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.MissionLogic.Objects
{
    public class Counter : MonoBehaviour
    {
        public event Action TitleKeyChanged;
        public event Action CurrentValueChanged;
        public event Action RequiredValueChanged;

        string _titleKey;
        public string TitleKey
        {
            get
            {
                return _titleKey;
            }
            set
            {
                if (_titleKey != value)
                {
                    _titleKey = value;
                    DoTitleKeyChanged();
                }
            }
        }

        long _currentValue = 0;
        public long CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {
                if (_currentValue != value)
                {
                    _currentValue = value;
                    DoCurrentValueChanged();
                }
            }
        }

        long _requiredValue = 0;
        public long RequiredValue
        {
            get
            {
                return _requiredValue;
            }
            set
            {
                if (_requiredValue != value)
                {
                    _requiredValue = value;
                    DoRequiredValueChanged();
                }
            }
        }

        /// <summary>
        /// Overridable, unlike the private notifier for the required value.
        /// </summary>
        protected virtual void DoTitleKeyChanged()
        {
            if (TitleKeyChanged != null)
                TitleKeyChanged();
        }
        
        protected virtual void DoCurrentValueChanged()
        {
            if (CurrentValueChanged != null)
                CurrentValueChanged();
        }

        private void DoRequiredValueChanged()
        {
            if (RequiredValueChanged != null)
                RequiredValueChanged();
        }

        void Awake()
        {
            _instance = this;
            SubscribePlayerEvents(PlayerManager.Instance.Player);
            PlayerManager.PlayerLoaded += OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded += OnPlayerBeforeUnloaded;

            Reset();
        }

        void OnDestroy()
        {
            UnsubscribePlayerEvents(PlayerManager.Instance.Player);
            PlayerManager.PlayerLoaded -= OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded -= OnPlayerBeforeUnloaded;
        }

        /// <summary>
        /// Writes the backing fields directly, so no change events are raised.
        /// </summary>
        public void Reset()
        {
            _titleKey = string.Empty;
            _currentValue = _requiredValue = 0;
        }
        
        /// <summary>
        /// Ensures that the fallback creation in Instance happens at most once; after that Instance
        /// returns null when no Counter exists.
        /// </summary>
        static bool _isInited = false;
        static Counter _instance = null;
        
        public static Counter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = UnityEngine.Object.FindObjectOfType<Counter>();
                }
                
                if (_instance == null && !_isInited)
                {
                    _isInited = true;
                    
                    // Created inactive; Unity does not run Awake until the object is activated, so
                    // _instance is assigned here and the player subscriptions wait for activation.
                    var go = new GameObject("Counter");
                    go.SetActive(false);
                    
                    _instance = go.AddComponent<Counter>();
                    
                    _instance.transform.parent = GameEngine.Instance.transform;
                }
                return _instance;
            }
        }

        /// <summary>
        /// A null player, for example when none is loaded at Awake, is skipped; OnPlayerLoaded
        /// subscribes later.
        /// </summary>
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

        private void OnPlayerBeforeUnloaded(Player player)
        {
            UnsubscribePlayerEvents(player);
        }

        private void OnPlayerLoaded(Player player, bool isNew)
        {
            SubscribePlayerEvents(player);
        }

        /// <summary>
        /// Whether the mission was completed is ignored; the counter is hidden and cleared on any
        /// finish.
        /// </summary>
        private void OnMissionFinished(IMission mission, bool arg3)
        {
            gameObject.SetActive(false);
            Reset();
        }
    }
}
