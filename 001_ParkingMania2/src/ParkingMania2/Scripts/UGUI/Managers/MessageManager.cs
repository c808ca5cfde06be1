/*
 * Turns game events and player or settings changes into messages on four widgets, and each frame
 * lets at most one widget advance. Awake builds the widget list and subscribes to player and
 * settings events. OnEnable hooks the game event queue and the game-state FSM. OnGameEventAdded
 * handles one event type at a time and adds its text to the matching widget, while LateUpdate
 * sorts the widgets and shows the next message from the first one allowed to show. IsActive
 * records whether any widget checked that frame has pending or visible messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.GameEventSystem.Events;
using ParkingMania2.Settings;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;


namespace ParkingMania2.Scripts.UGUI.Managers {
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    using LocalizationSystem = ParkingMania2.LocalizationSystem.Localization;

    public class MessageManager : MonoBehaviour {

        [SerializeField]
        private VisualizerQueueWidget _awardMessageWidget;

        [SerializeField]
        private MessageWidget _messageWidget;

        [SerializeField]
        private WarningMessageWidget _warningMessageWidget;

        [SerializeField]
        private CharacterMessageWidget _characterMessageWidget;

        private bool _isActive;
        /// <summary>
        /// Sorted in place every frame, so after the first LateUpdate its order is the widgets' own
        /// priority order, not the order set in Awake.
        /// </summary>
        private List<IAbstractVisualizerQueueWidget> _messageWidgets;
        /// <summary>
        /// Remembers the last text added for each status kind, so a newer status of the same kind
        /// can remove the older one from _messageWidget.
        /// </summary>
        private Dictionary<StatusMessageKind, string> _statusMessages;

        public VisualizerQueueWidget AwardMessageWidget {
            get { return _awardMessageWidget; }
        }

        public MessageWidget MessageWidget {
            get { return _messageWidget; }
        }

        public WarningMessageWidget WarningMessageWidget {
            get { return _warningMessageWidget; }
        }

        public CharacterMessageWidget CharacterMessageWidget {
            get { return _characterMessageWidget; }
        }

        public event Action<bool> IsActiveChanged;

        private void DoIsActiveChanged(bool value) {
            if (IsActiveChanged != null) {
                IsActiveChanged(value);
            }
        }

        public bool HasMessage {
            get { return _messageWidgets.Any(m => m.HasMessage()); }
        }

        public bool HasActiveVisualizer {
            get { return _messageWidgets.Any(m => m.HasActiveVisualizer()); }
        }

        /// <summary>
        /// The setter raises IsActiveChanged only when the value flips: false then true then true
        /// raises once, with true.
        /// </summary>
        public bool IsActive {
            get { return _isActive; }
            protected set {
                if (!Equals(_isActive, value)) {
                    _isActive = value;
                    DoIsActiveChanged(_isActive);
                }
            }
        }

        #region UNITY_METHODS

        /// <summary>
        /// Settings can still be null here, in which case OnSettingsLoaded subscribes later. The
        /// direct call sends the current flip flag to the character widget at once.
        /// </summary>
        private void Awake() {
            PlayerManager.PlayerLoaded += OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded += OnPlayerBeforeUnloaded;
            PlayerManager.SettingsLoaded += OnSettingsLoaded;
            if (PlayerManager.Settings != null) {
                PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabledChanged += OnFlipControlEnabledChanged;
                OnFlipControlEnabledChanged(PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabled);
            }

            // HasMessage, HasActiveVisualizer, HideAllMessages and ShowNextMessage all read this
            // list, so they must not run before Awake.
            _messageWidgets = new List<IAbstractVisualizerQueueWidget> {_awardMessageWidget, _messageWidget, _warningMessageWidget, _characterMessageWidget};
            foreach (var messageWidget in _messageWidgets) {
                messageWidget.Init();
            }

            _statusMessages = new Dictionary<StatusMessageKind, string>();
        }

        /// <summary>
        /// Reverses the Awake subscriptions. A settings object replaced in the meantime was already
        /// detached by OnSettingsLoaded.
        /// </summary>
        private void OnDestroy() {
            PlayerManager.PlayerLoaded -= OnPlayerLoaded;
            PlayerManager.PlayerBeforeUnloaded -= OnPlayerBeforeUnloaded;
            PlayerManager.SettingsLoaded -= OnSettingsLoaded;
            if (PlayerManager.Settings != null) {
                PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabledChanged -= OnFlipControlEnabledChanged;
            }
            foreach (var messageWidget in _messageWidgets) {
                if (messageWidget != null) {
                    messageWidget.Uninit();
                }
            }
        }

        /// <summary>
        /// Queue and FSM handlers are attached only while enabled, so game-state changes made while
        /// disabled are missed. UpdateMessageWidgets resyncs widget visibility when the object is
        /// enabled again.
        /// </summary>
        private void OnEnable() {
            GameEventSystem.Instance.EventQueue.GameEventAdded += OnGameEventAdded;

            FsmHelper.FsmInfo.GameState.OnActivate += OnGameStateActivate;
            FsmHelper.FsmInfo.GameState.OnDeactivate += OnGameStateDeactivate;

            UpdateMessageWidgets();
        }

        private void OnDisable() {
            GameEventSystem.Instance.EventQueue.GameEventAdded -= OnGameEventAdded;

            FsmHelper.FsmInfo.GameState.OnActivate -= OnGameStateActivate;
            FsmHelper.FsmInfo.GameState.OnDeactivate -= OnGameStateDeactivate;
        }

        private void LateUpdate() {
            ShowNextMessage();
        }

        #endregion

        public void HideAllMessages() {
            TorralioLogger.Log("HideAllMessages");
            foreach (var messageWidget in _messageWidgets) {
                messageWidget.HideAll();
            }
        }

        /// <summary>
        /// Walks the sorted widgets and stops after the first one it shows. visEnqueued therefore
        /// covers only the widgets checked up to that point. Example: with [award at infinity,
        /// message at 3.2, …], award is counted, then skipped, message is shown, the loop ends, and
        /// IsActive is true if either had messages.
        /// </summary>
        private void ShowNextMessage() {
            var visEnqueued = false;

            _messageWidgets.Sort();            
            foreach (var messageWidget in _messageWidgets) {
                if (!visEnqueued) {
                    if (messageWidget.HasMessage() || messageWidget.HasActiveVisualizer()) {
                        visEnqueued = true;
                    }
                }

                // A widget whose first message time is positive infinity is passed over but still
                // counted for visEnqueued above.
                if (float.IsPositiveInfinity(messageWidget.FirstMessageIncomeTime)) {
                    continue;
                }

                // A widget that CanShowWidget refuses lets the next widget try, so a blocked
                // widget does not stall the ones after it.
                if (CanShowWidget(messageWidget)) {
                    messageWidget.ShowNextMessage();
                    break;
                }
            }
            IsActive = visEnqueued;
        }

        /// <summary>
        /// Inactive widgets are refused; outside the game state this covers the message and
        /// character widgets. Those two also exclude each other: each waits while the other has an
        /// active visualizer.
        /// </summary>
        private bool CanShowWidget(IAbstractVisualizerQueueWidget widget) {
            if (!widget.gameObject.activeInHierarchy) {
                return false;
            }

            if (ReferenceEquals(widget, _messageWidget) && _characterMessageWidget.HasActiveVisualizer()) {
                return false;
            }

            if (ReferenceEquals(widget, _characterMessageWidget) && _messageWidget.HasActiveVisualizer()) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Award and warning widgets stay visible at all times. The message and character widgets
        /// follow GameState.IsActive.
        /// </summary>
        private void UpdateMessageWidgets() {
            _awardMessageWidget.gameObject.SetActive(true);
            _messageWidget.gameObject.SetActive(FsmHelper.FsmInfo.GameState.IsActive);
            _warningMessageWidget.gameObject.SetActive(true);
            _characterMessageWidget.gameObject.SetActive(FsmHelper.FsmInfo.GameState.IsActive);
        }

        /// <summary>
        /// Does nothing for a null player; otherwise it reads player.City directly.
        /// </summary>
        private void SubscribePlayerEvents(IPlayer player) {
            if (player == null) {
                return;
            }
            player.City.MissionFinished += OnCampaignMissionFinished;
        }

        private void UnsubscribePlayerEvents(IPlayer player) {
            if (player == null) {
                return;
            }
            player.City.MissionFinished -= OnCampaignMissionFinished;
        }

        #region PROVIDER_EVENT_HANDLERS

        private void OnPlayerBeforeUnloaded(Player player) {
            UnsubscribePlayerEvents(player);
        }

        private void OnPlayerLoaded(Player player, bool isNew) {
            SubscribePlayerEvents(player);
        }

        /// <summary>
        /// Moves the flip handler from the old settings to the new ones and applies the new flag at
        /// once. Either argument may be null.
        /// </summary>
        private void OnSettingsLoaded(GameSettings newSettings, GameSettings oldSettings) {
            if (oldSettings != null) {
                oldSettings.ControlVehicleSettings.FlipControlEnabledChanged -= OnFlipControlEnabledChanged;
            }
            if (newSettings != null) {
                newSettings.ControlVehicleSettings.FlipControlEnabledChanged += OnFlipControlEnabledChanged;
                OnFlipControlEnabledChanged(newSettings.ControlVehicleSettings.FlipControlEnabled);
            }
        }

        private void OnFlipControlEnabledChanged(bool flipControlEnabled) {
            _characterMessageWidget.SetFlipControlEnabledChanged(flipControlEnabled);
        }

        /// <summary>
        /// Only a failed mission clears character messages; a completed one leaves them queued.
        /// </summary>
        private void OnCampaignMissionFinished(IMission mission, bool completed) {
            if (!completed) {
                _characterMessageWidget.HideAll();
            }
        }

        #endregion

        #region FSM_EVENT_HANDLERS

        private void OnGameStateActivate() {
            UpdateMessageWidgets();
        }

        private void OnGameStateDeactivate() {
            UpdateMessageWidgets();
        }

        #endregion

        #region GAME_EVENT_SYSTEM_EVENT_HANDLERS

        /// <summary>
        /// The gameEvent argument is not read. Instead the queue is popped by type in a fixed
        /// order, and the handler returns after the first type found, so each call handles at most
        /// one event. Mission-finish and interactive events are popped and dropped here, ahead of
        /// everything else.
        /// </summary>
        private void OnGameEventAdded(IGameEvent gameEvent) {
            var eventSystem = GameEventSystem.Instance;
            if (eventSystem.EventQueue.PopEvent<MissionFinishEvent>() != null) return;
            if (eventSystem.EventQueue.PopEvent<InteractiveGameEvent>() != null) return;

            var showCharacterMessageEvent = eventSystem.EventQueue.PopEvent<ShowCharacterMessageEvent>();
            if (showCharacterMessageEvent != null) {
                // A non-empty character name routes the text to the character widget; otherwise it
                // goes to the plain message widget with no status kind.
                if (!string.IsNullOrEmpty(showCharacterMessageEvent.CharacterName)) {
                    _characterMessageWidget.AddMessage(showCharacterMessageEvent.Message, showCharacterMessageEvent.Duration, showCharacterMessageEvent.CharacterName);
                } else {
                    _messageWidget.AddMessage(showCharacterMessageEvent.Message, showCharacterMessageEvent.Duration, StatusMessageKind.None);
                }
                return;
            }

            var warningMessageEvent = eventSystem.EventQueue.PopEvent<WarningMessageEvent>();
            if (warningMessageEvent != null) {
                // Removing before adding keeps one copy of a repeated warning and queues it again
                // with the new duration. Player-type warnings get the Repeat kind.
                _warningMessageWidget.RemoveMessage(warningMessageEvent.Message);
                _warningMessageWidget.AddMessage(warningMessageEvent.Message, warningMessageEvent.Duration,
                    warningMessageEvent.EventType == GameEventType.Player ? StatusMessageKind.Repeat : StatusMessageKind.None);
                return;
            }

            var messageEvent = eventSystem.EventQueue.PopEvent<ShowMessageEvent>();
            if (messageEvent != null) {
                _messageWidget.RemoveMessage(messageEvent.Message);
                _messageWidget.AddMessage(messageEvent.Message, messageEvent.Duration, StatusMessageKind.None);
                return;
            }

            var statusMessageEvent = eventSystem.EventQueue.PopEvent<StatusMessageEvent>();
            if (statusMessageEvent != null) {
                var messageType = statusMessageEvent.MessageType;
                // Mission status keys gain the lower-cased mission type. For example, key "done"
                // with a type named Delivery becomes "done_delivery" before lookup.
                if (statusMessageEvent is MissionStatusMessageEvent) {
                    var missionType = ((MissionStatusMessageEvent) statusMessageEvent).MissionType;
                    var missionName = missionType.ToString().ToLower();
                    messageType += "_" + missionName;
                }
                var mess = LocalizationSystem.Instance.GetRandomText(messageType);

                // GetRandomText can return different text for the same key, so the stored text is
                // used to remove the previous message of this kind. The new one is then shown for
                // a fixed 1 second.
                if (_statusMessages.ContainsKey(statusMessageEvent.MessageKind)) {
                    _messageWidget.RemoveMessage(_statusMessages[statusMessageEvent.MessageKind]);
                }
                _messageWidget.AddMessage(mess, 1f, statusMessageEvent.MessageKind);
                _statusMessages[statusMessageEvent.MessageKind] = mess;
                return;
            }
        }

        #endregion
    }
}
