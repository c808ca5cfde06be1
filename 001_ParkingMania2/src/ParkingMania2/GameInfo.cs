using System;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2
{
    /// <summary>
    /// Static view of the screen state machine: the current and previous game state, each with a
    /// GameStatus and a GameMode, and events when they change. The menu state gives MainMenu, the
    /// game state gives Game, or GamePause while the in-game pause dialog is open. Loading and fade
    /// states keep the status they were entered with. A running campaign mission gives the Campaign
    /// mode, anything else Freeride.
    /// </summary>
    public static class GameInfo
    {
        /// <summary>
        /// One game state as GameInfo saw it.
        /// </summary>
        public class StateInfo
        {
            public StateInfo(GameStatus gameStatus, GameMode gameMode)
            {
                GameStatus = gameStatus;
                GameMode = gameMode;
            }

            public GameStatus GameStatus { get; private set; }

            public GameMode GameMode { get; private set; }
        }

        private static FsmInfo _fsmInfo;
        private static bool _initialized;
        private static StateInfo _currentState = new StateInfo(default(GameStatus), default(GameMode));
        private static StateInfo _previousState = _currentState;

        /// <summary>
        /// Handlers receive the new status, then the previous one.
        /// </summary>
        public static event Action<GameStatus, GameStatus> GameStatusChanged;

        /// <summary>
        /// Handlers receive the new mode, then the previous one.
        /// </summary>
        public static event Action<GameMode, GameMode> GameModeChanged;

        public static StateInfo CurrentState
        {
            get { return _currentState; }
        }

        public static StateInfo PreviousState
        {
            get { return _previousState; }
        }

        public static bool IsMainMenu
        {
            get { return _currentState.GameStatus == GameStatus.MainMenu; }
        }

        /// <summary>
        /// In the city, playing or paused.
        /// </summary>
        public static bool IsInGame
        {
            get { return _currentState.GameStatus == GameStatus.Game || _currentState.GameStatus == GameStatus.GamePause; }
        }

        public static bool IsPlaying
        {
            get { return _currentState.GameStatus == GameStatus.Game; }
        }

        public static bool IsGamePaused
        {
            get { return _currentState.GameStatus == GameStatus.GamePause; }
        }

        public static bool InCampaign
        {
            get { return _currentState.GameMode == GameMode.Campaign; }
        }

        /// <summary>
        /// Follows the states of the given machines from now on; a machine followed before is left.
        /// The status starts from the states active now.
        /// </summary>
        public static void Initialize(FsmInfo fsmInfo)
        {
            if (_initialized)
            {
                Subscribe(_fsmInfo, false);
            }
            _fsmInfo = fsmInfo;
            _initialized = true;
            Subscribe(_fsmInfo, true);

            _currentState = new StateInfo(default(GameStatus), default(GameMode));
            _previousState = _currentState;
            UpdateState();
        }

        private static void Subscribe(FsmInfo fsmInfo, bool subscribe)
        {
            foreach (var state in new[] { fsmInfo.MenuState, fsmInfo.GameState, fsmInfo.InGamePauseState, fsmInfo.MissionState })
            {
                if (state == null)
                    continue;
                if (subscribe)
                {
                    state.OnActivate += UpdateState;
                    state.OnDeactivate += UpdateState;
                }
                else
                {
                    state.OnActivate -= UpdateState;
                    state.OnDeactivate -= UpdateState;
                }
            }
        }

        private static bool IsActive(IState state)
        {
            return state != null && state.IsActive;
        }

        private static void UpdateState()
        {
            var status = _currentState.GameStatus;
            if (IsActive(_fsmInfo.GameState))
            {
                status = IsActive(_fsmInfo.InGamePauseState) ? GameStatus.GamePause : GameStatus.Game;
            }
            else if (IsActive(_fsmInfo.MenuState))
            {
                status = GameStatus.MainMenu;
            }
            var mode = IsActive(_fsmInfo.MissionState) && _fsmInfo.MissionState.Mission is ICampaignMission
                ? GameMode.Campaign
                : GameMode.Freeride;

            if (status == _currentState.GameStatus && mode == _currentState.GameMode)
                return;

            var old = _currentState;
            _previousState = old;
            _currentState = new StateInfo(status, mode);

            if (status != old.GameStatus)
            {
                TorralioLogger.InfoFormat("GameInfo: game status {0} -> {1}", old.GameStatus, status);
                if (GameStatusChanged != null)
                    GameStatusChanged(status, old.GameStatus);
            }
            if (mode != old.GameMode && GameModeChanged != null)
            {
                GameModeChanged(mode, old.GameMode);
            }
        }
    }
}
