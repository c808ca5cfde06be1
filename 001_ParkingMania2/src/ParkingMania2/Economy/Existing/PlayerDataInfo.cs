/*
 * Decides when to offer the rate-the-game dialog and keeps the data that decision needs.
 * RateMeExpression is parsed against constants that describe the session and the last show, and a
 * nested command evaluates it. Initialize creates that command and Uninitialize disposes it, so
 * CanShowRateMeDialog works only between the two calls. Showing or ignoring the dialog updates the
 * stored fields and raises events the command listens to. The command's availability changes are
 * passed on through CanShowRateGameDialogChanged.
 */
using System;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class PlayerDataInfo : AbstractEntity
    {
        public event Action                               RateGameDialogShowed;
        public event Action                               RateGameDialogIgnored;
        public event Action<CommandResult>                CanShowRateGameDialogChanged;
        [ConfigData] public string RateMeExpression      { get; set; }
        [ConfigData] public string InterstitialAdExpression { get; set; }

        public    bool IsIgnoreRateGameDialog         { get { return _isIgnoreRateGameDialog; } }
        public    DateTime LastRateGameDialogShowedTime { get { return _lastRateGameDialogShowedTime; } }
        public    int LastRateGameDialogShowedVersionHash { get { return _lastRateGameDialogShowedVersionHash; } }
        /// <summary>
        /// Refills the context and parses RateMeExpression again on every read, so each evaluation
        /// sees current values such as elapsed time.
        /// </summary>
        public IExpression<bool> ShowCondition {
            get {
                FillContext();
                return ExpressionParser.ParseCustom<bool>(RateMeExpression, (_parserContext));
            }
        }

        /// <summary>
        /// These three are public and not fsIgnore, so they are saved; the read-only properties
        /// above expose them to other code.
        /// </summary>
        public                     bool                  _isIgnoreRateGameDialog;
        public                     DateTime              _lastRateGameDialogShowedTime;
        public                     int                   _lastRateGameDialogShowedVersionHash;
        [fsIgnore] protected       ICommand              ShowRateGameDialogCommand;
        protected ParserContext _parserContext = new ParserContext();


        public PlayerDataInfo()
        {
            // With these defaults, a player who never saw the dialog gets version_last_show 0 and
            // a very large time_since_last_show, measured from DateTime.MinValue.
            _lastRateGameDialogShowedVersionHash = 0;
            _lastRateGameDialogShowedTime = DateTime.MinValue;
        }

        public CommandResult CanShowRateMeDialog()
        {
            return ShowRateGameDialogCommand.CanExecute();
        }

        public void RateGameDialogIgnore()
        {
            _isIgnoreRateGameDialog = true;
            if (RateGameDialogIgnored != null)
                RateGameDialogIgnored();
        }

        protected void FillContext()
        {
            _parserContext.AddConstant("session_time", (float)PlayerManager.Instance.Player.SessionTime);
            _parserContext.AddConstant("ignored", IsIgnoreRateGameDialog);
            // Seconds between two UTC times, e.g. a show 3600 seconds ago gives 3600.
            _parserContext.AddConstant("time_since_last_show", (float)(DateTime.UtcNow - LastRateGameDialogShowedTime).TotalSeconds);
            _parserContext.AddConstant("current_version", (float)PlayerManager.GetCurrentVersionHash());
            _parserContext.AddConstant("version_last_show", (float)LastRateGameDialogShowedVersionHash);
        }

        /// <summary>
        /// Used as the command's Action. It records the current version hash and UTC time, then
        /// raises RateGameDialogShowed, which makes the command re-check its condition.
        /// </summary>
        protected void RateGameDialogShow()
        {
            _lastRateGameDialogShowedVersionHash = PlayerManager.GetCurrentVersionHash();
            _lastRateGameDialogShowedTime = DateTime.UtcNow;
            if (RateGameDialogShowed != null) RateGameDialogShowed();
        }

        public override bool Initialize()
        {
            // If the base refuses, no command is created and the method reports false.
            if (!base.Initialize())
                return false;
            CreateCommands();
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;
            DeleteCommands();
            return true;
        }

        protected virtual void CreateCommands()
        {
            ShowRateGameDialogCommand = new RateGameDialogShowCommand(this);
            ShowRateGameDialogCommand.CanExecuteChanged += OnShowRateGameDialogCommandCanExecuteChanged;
        }

        protected void OnShowRateGameDialogCommandCanExecuteChanged(CommandResult commandResult)
        {
            if (CanShowRateGameDialogChanged != null) CanShowRateGameDialogChanged(commandResult);
        }


        protected virtual void DeleteCommands()
        {
            // Unsubscribes before disposing, so this object stops passing on that command's
            // changes.
            ShowRateGameDialogCommand.CanExecuteChanged -= OnShowRateGameDialogCommandCanExecuteChanged;
            ShowRateGameDialogCommand.Dispose();
        }

        /// <summary>
        /// Command whose Action shows the dialog. InternalCanExecute turns ShowCondition into Ok or
        /// ConditionIsFalse, and level changes, shows and ignores each call CheckCanExecute so the
        /// answer is refreshed.
        /// </summary>
        protected class RateGameDialogShowCommand : AbstractCommand
        {
            protected PlayerDataInfo PlayerDataInfo;

            public RateGameDialogShowCommand(PlayerDataInfo playerDataInfo)
            {
                PlayerDataInfo = playerDataInfo;
                Action = PlayerDataInfo.RateGameDialogShow;
            }

            protected override void SubscribeEvents()
            {
                PlayerManager.Instance.Player.LevelChanged += OnLevelChanged;
                PlayerDataInfo.RateGameDialogShowed += OnRateGameDialogShowed;
                PlayerDataInfo.RateGameDialogIgnored += OnRateGameDialogIgnored;
            }

            protected override void UnsubscribeEvents()
            {
                PlayerManager.Instance.Player.LevelChanged -= OnLevelChanged;
                PlayerDataInfo.RateGameDialogShowed -= OnRateGameDialogShowed;
                PlayerDataInfo.RateGameDialogIgnored -= OnRateGameDialogIgnored;
            }

            protected override ICommandData InternalCanExecute()
            {
                if (!PlayerDataInfo.ShowCondition.Evaluate())
                    return CommandData.GetData(CommandStatus.ConditionIsFalse);
                return CommandData.GetData(CommandStatus.Ok);
            }

            private void OnLevelChanged(long level)
            {
                CheckCanExecute();
            }

            private void OnRateGameDialogShowed()
            {
                CheckCanExecute();
            }

            private void OnRateGameDialogIgnored()
            {
                CheckCanExecute();
            }

            public override void Dispose()
            {
                base.Dispose();
                // Drops the back reference after base disposal, so the command no longer holds its
                // owner.
                PlayerDataInfo = null;
            }
        }
    }
}
