/*
 * Holds a mission's state, timers and statistics and exposes start, finish, fail, cancel and
 * speedup as commands whose availability is re-evaluated on every relevant change. The commands
 * exist only between Initialize and Uninitialize, so the Can* methods need an initialized mission.
 * UpdateTime must be called every frame: it advances the time in the current state, the running
 * mission's time and the wait after the parent mission. Ending a mission goes through EndMission,
 * which updates statistics, pays awards, notifies listeners and releases the vehicle, in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ICommand = ParkingMania2.MissionLogic.Campaign.ICommand;
using MissionInfo = ParkingMania2.Economy.Config.MissionInfo;

namespace ParkingMania2.Economy.Missions
{
    /// <summary>
    /// Base mission. Lifecycle: Open → (start command) InProgress → Finished, Failed or Canceled;
    /// an ended mission may be started again (a restart).
    /// A completed mission counts as passed, stores its finish time and queues its awards (the
    /// leaves of MissionAward and ExtraAward) on the player. Start needs the selected vehicle to
    /// fit, the wait after the parent mission to be over and StartCondition to hold.
    /// </summary>
    public abstract class AbstractMission : AbstractEntity, IMission, IConfigurable
    {
        #region Fields

        /// <summary>
        /// Name of the constant that gives the remaining wait to the speedup cost expression.
        /// </summary>
        private const string RemainTimeKey = "remain_time";

        /// <summary>
        /// Writing the field directly skips IsShowedChanged and Changed; only the property raises
        /// them.
        /// </summary>
        public bool _isShowed;

        private MissionState _missionState = MissionState.Open;
        private bool _isSelected;
        private IMission _parentMission;
        private string _startConditionExpression;
        private IExpression<ICommandData> _startCondition;
        private float _remainTimeSinceParentMissionFinished;
        /// <summary>
        /// Damage taken in the current run, reset on Start. The fail command compares it with
        /// DamageLimit.
        /// </summary>
        private float _damage;

        #endregion

        #region Ctors

        protected AbstractMission()
        {
            // Without explicit limits, the remaining time stays positive and the damage stays
            // below the limit for any realistic run. With an infinite expiry, ExpireRemainTime
            // stays infinite as well.
            TimeLimit = float.MaxValue;
            DamageLimit = float.MaxValue;
            ExpireTimeLimit = float.PositiveInfinity;
            MissionTag = string.Empty;
        }

        protected AbstractMission(Difficulty difficulty, IAward award, float timeLimit, float damageLimit, float expireTimeLimit)
        {
            Difficulty = difficulty;
            MissionAward = award;
            TimeLimit = timeLimit;
            DamageLimit = damageLimit;
            ExpireTimeLimit = expireTimeLimit;
            MissionTag = string.Empty;
        }

        #endregion

        #region Events

        /// <summary>
        /// Arguments are the mission id and the crystals paid.
        /// </summary>
        public static event Action<string, ItemQuantity> SpeedupCommandApplied;

        public event EventHandler<EventArgs> Changed;
        public event EventHandler<EventArgs> ExpireRemainTimeChanged;
        public event Action<bool> IsShowedChanged;
        public event Action<CommandResult> CanSpeedupChanged;
        public event Action<IMission, ItemQuantity> OnMissionSpeedup;
        public event Action RemainTimeSinceParentMissionFinishedChanged;
        public event Action<bool> IsLockedChanged;
        public event Action<CommandResult> CanStartChanged;
        public event Action<CommandResult> CanFailChanged;
        public event Action<CommandResult> CanFinishChanged;
        public event Action<CommandResult> CanCancelChanged;
        public event EventHandler<EventArgs> MissionTimeout;
        public event EventHandler<EventArgs> MissionTimeChanged;
        public event EventHandler<EventArgs> MissionTimeInStateChanged;
        public event Action<IMission, IMission> ParentMissionSwitched;
        public event Action<IMission, bool> MissionFinished;
        public event Action<IMission, float> MissionStarted;
        public event Action<IMission, bool> IsSelectedChanged;

        #endregion

        #region Properties

        public IAward MissionAward { get; set; }
        public IAward ExtraAward { get; set; }
        public float TimeLimit { get; protected set; }
        public float ExpireTimeLimit { get; set; }
        public Difficulty Difficulty { get; protected set; }
        public float DamageLimit { get; protected set; }
        public float StartTime { get; protected set; }
        public int AttemptCount { get; set; }
        public int CompleteCount { get; set; }
        public float BestTime { get; set; }
        public DateTime FinishedTime { get; set; }
        public DateTime LastFinishedTime { get; set; }
        public float TimeSinceParentMissionOffset { get; set; }
        public int MissionIndex { get; set; }
        public string MissionTag { get; set; }
        public bool IsPaused { get; set; }
        public float LifeTimeInThisState { get; protected set; }
        public float PassedTime { get; protected set; }

        [fsIgnore]
        public VehicleSaleInfo Vehicle { get; set; }

        [fsIgnore]
        public ICommand StartCommand { get; protected set; }

        [fsIgnore]
        public ICommand FinishCommand { get; protected set; }

        [fsIgnore]
        protected ICommand FailCommand { get; set; }

        [fsIgnore]
        protected ICommand CancelCommand { get; set; }

        [fsIgnore]
        protected ICommand SpeedupCommand { get; set; }

        public MissionState MissionState
        {
            get { return _missionState; }
            set
            {
                // The time in state restarts only on a real change, so setting the current state
                // again keeps the accumulated time.
                if (_missionState != value)
                {
                    _missionState = value;
                    LifeTimeInThisState = 0f;
                }
            }
        }

        public bool IsFinished
        {
            // Having been finished once is enough: a completed mission that is restarted or ends
            // another way still counts as finished through FinishedTime, so missions that depend
            // on it stay unlocked.
            get { return MissionState == MissionState.Finished || FinishedTime != default(DateTime); }
        }

        public bool IsActive
        {
            get { return MissionState == MissionState.InProgress; }
        }

        public float RemainTime
        {
            // Goes negative once PassedTime exceeds TimeLimit. The finish and fail checks treat 0
            // or less as out of time.
            get { return TimeLimit - PassedTime; }
        }

        public virtual MissionKind MissionKind
        {
            get { return MissionKind.FreerideMission; }
        }

        public virtual VehicleKind VehicleKind
        {
            get { return VehicleKind.Universal; }
        }

        public virtual Vector3g? TargetPosition
        {
            get { return null; }
        }

        [fsIgnore]
        public IMission ParentMission
        {
            get { return _parentMission; }
            set
            {
                if (_parentMission == value)
                    return;

                // The old lock state is captured before the parent changes, so IsLockedChanged
                // fires only when the switch actually locks or unlocks this mission.
                var oldParent = _parentMission;
                var wasLocked = IsLocked;
                // The mission listens to its current parent's MissionFinished only, so finishing a
                // former parent no longer affects it.
                if (oldParent != null)
                    oldParent.MissionFinished -= OnParentMissionFinished;
                _parentMission = value;
                if (_parentMission != null)
                    _parentMission.MissionFinished += OnParentMissionFinished;

                if (ParentMissionSwitched != null)
                    ParentMissionSwitched(oldParent, _parentMission);
                if (wasLocked != IsLocked && IsLockedChanged != null)
                    IsLockedChanged(IsLocked);
            }
        }

        /// <summary>
        /// Locked until the parent mission is finished.
        /// </summary>
        public bool IsLocked
        {
            get { return ParentMission != null && !ParentMission.IsFinished; }
        }

        [ConfigData]
        [fsIgnore]
        public MissionInfo? ConfigMissionInfo { get; set; }

        [ConfigData]
        [fsIgnore]
        public string StartConditionExpression
        {
            get { return _startConditionExpression; }
            set
            {
                _startConditionExpression = value;
                // Clears the cached parse so the next StartCondition read parses the new text.
                _startCondition = null;
            }
        }

        /// <summary>
        /// Parsed from StartConditionExpression, with this mission's complete count and time since
        /// the parent finished as names; a missing expression always holds.
        /// </summary>
        public IExpression<ICommandData> StartCondition
        {
            get
            {
                if (_startCondition == null)
                {
                    if (string.IsNullOrEmpty(_startConditionExpression))
                    {
                        // With no expression, the condition is a constant that always evaluates to
                        // Ok.
                        _startCondition = new ConstantExpression<ICommandData>(CommandData.Ok);
                    }
                    else
                    {
                        var context = new ParserContext();
                        // The parser context binds the complete-count and time-since-parent names
                        // to expressions on this mission. The parsed condition reads them whenever
                        // it is evaluated, not when it is parsed.
                        context.Context[CompleteCountMissionSelfExpression.CompleteCountMissionKey] =
                            new ExpressionTokenInfo(new CompleteCountMissionSelfExpression(this));
                        context.Context[TimeSinceFinishParentMissionSelfExpression.TimeSinceFinishParentKey] =
                            new ExpressionTokenInfo(new TimeSinceFinishParentMissionSelfExpression(this));
                        _startCondition = ExpressionParser.Parse<ICommandData>(_startConditionExpression, context);
                    }
                }
                return _startCondition;
            }
        }

        public float RemainTimeSinceParentMissionFinished
        {
            get { return _remainTimeSinceParentMissionFinished; }
            set
            {
                // Listeners are notified only when the value changes. MissionCommand uses this
                // event to recheck whether the mission can start.
                if (!_remainTimeSinceParentMissionFinished.Equals(value))
                {
                    _remainTimeSinceParentMissionFinished = value;
                    if (RemainTimeSinceParentMissionFinishedChanged != null)
                        RemainTimeSinceParentMissionFinishedChanged();
                }
            }
        }

        /// <summary>
        /// An open mission expires ExpireTimeLimit seconds after it became open.
        /// </summary>
        public float ExpireRemainTime
        {
            // Only an open mission counts down. With ExpireTimeLimit 600 and 450 s spent in the
            // Open state, the result is 150; after 600 s it is 0, and the start check reports
            // MissionExpired. Every other state gives infinity.
            get { return MissionState == MissionState.Open ? Math.Max(0f, ExpireTimeLimit - LifeTimeInThisState) : float.PositiveInfinity; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    // The select or deselect hook runs before IsSelectedChanged, so listeners see
                    // its effects.
                    if (_isSelected)
                        OnSelect();
                    else
                        OnDeselect();

                    if (IsSelectedChanged != null)
                        IsSelectedChanged(this, _isSelected);
                }
            }
        }

        public bool IsShowed
        {
            get { return _isShowed; }
            set
            {
                if (_isShowed != value)
                {
                    _isShowed = value;
                    if (IsShowedChanged != null)
                        IsShowedChanged(value);
                    Change();
                }
            }
        }

        #endregion

        #region Commands

        public CommandResult CanStart()
        {
            // Each Can* method asks its command, and the commands are created by Initialize and
            // cleared by Uninitialize.
            return StartCommand.CanExecute();
        }

        public CommandResult CanFinish()
        {
            return FinishCommand.CanExecute();
        }

        public CommandResult CanFail()
        {
            return FailCommand.CanExecute();
        }

        public CommandResult CanCancel()
        {
            return CancelCommand.CanExecute();
        }

        public CommandResult CanSpeedup()
        {
            return SpeedupCommand.CanExecute();
        }

        /// <summary>
        /// The start check for the given vehicle instead of the selected one.
        /// </summary>
        public ICommandData CanStartWithVehicle(VehicleSaleInfo vehicleSaleInfo)
        {
            var check = StartCommand as ICheckCanExecuteWithVehicle;
            // A start command from an overriding CreateStartCommand that lacks the vehicle check
            // yields UnknownError instead of a result.
            return check != null ? check.CanInternalExecute(vehicleSaleInfo) : CommandData.GetData(CommandStatus.UnknownError);
        }

        public bool IsEnabledForVehicle(VehicleSaleInfo vehicleSaleInfo)
        {
            // A null vehicle is never enabled.
            return vehicleSaleInfo != null && IsEnabledForVehicle(vehicleSaleInfo.VehicleKind);
        }

        public bool IsEnabledForVehicle(VehicleKind vehicleKind)
        {
            // Kinds are combined as bit flags: the vehicle fits when its kind shares at least one
            // flag with the mission's kind.
            return (vehicleKind & VehicleKind) != 0;
        }

        protected virtual ICommand CreateStartCommand()
        {
            return new MissionStartCommand(this);
        }

        protected virtual ICommand CreateFinishCommand()
        {
            return new MissionFinishCommand(this);
        }

        protected virtual ICommand CreateFailCommand()
        {
            return new MissionFailCommand(this);
        }

        /// <summary>
        /// Start, finish and fail come from virtual factories that subclasses can replace; cancel
        /// and speedup are always the base commands. Every command's CanExecuteChanged is passed on
        /// as the matching Can*Changed event.
        /// </summary>
        protected void CreateCommands()
        {
            StartCommand = CreateStartCommand();
            FinishCommand = CreateFinishCommand();
            FailCommand = CreateFailCommand();
            CancelCommand = new MissionCancelCommand(this);
            SpeedupCommand = new MissionSpeedupCommand(this);
            StartCommand.CanExecuteChanged += OnStartCanExecuteChanged;
            FinishCommand.CanExecuteChanged += OnFinishCanExecuteChanged;
            FailCommand.CanExecuteChanged += OnFailCanExecuteChanged;
            CancelCommand.CanExecuteChanged += OnCancelCanExecuteChanged;
            SpeedupCommand.CanExecuteChanged += OnSpeedupCanExecuteChanged;
        }

        protected void DeleteCommands()
        {
            // Handlers are removed before Dispose so that disposing raises no Can*Changed events.
            // The properties are then nulled, so a Can* call after Uninitialize fails instead of
            // using a disposed command.
            StartCommand.CanExecuteChanged -= OnStartCanExecuteChanged;
            FinishCommand.CanExecuteChanged -= OnFinishCanExecuteChanged;
            FailCommand.CanExecuteChanged -= OnFailCanExecuteChanged;
            CancelCommand.CanExecuteChanged -= OnCancelCanExecuteChanged;
            SpeedupCommand.CanExecuteChanged -= OnSpeedupCanExecuteChanged;
            foreach (var command in new[] {StartCommand, FinishCommand, FailCommand, CancelCommand, SpeedupCommand})
            {
                command.Dispose();
            }
            StartCommand = FinishCommand = FailCommand = CancelCommand = SpeedupCommand = null;
        }

        private void OnStartCanExecuteChanged(CommandResult result)
        {
            if (CanStartChanged != null)
                CanStartChanged(result);
        }

        private void OnFinishCanExecuteChanged(CommandResult result)
        {
            if (CanFinishChanged != null)
                CanFinishChanged(result);
        }

        private void OnFailCanExecuteChanged(CommandResult result)
        {
            if (CanFailChanged != null)
                CanFailChanged(result);
        }

        private void OnCancelCanExecuteChanged(CommandResult result)
        {
            if (CanCancelChanged != null)
                CanCancelChanged(result);
        }

        private void OnSpeedupCanExecuteChanged(CommandResult result)
        {
            if (CanSpeedupChanged != null)
                CanSpeedupChanged(result);
        }

        #endregion

        #region Lifecycle

        protected virtual void Start(VehicleSaleInfo selectedVehicleSaleInfo, float currentTime)
        {
            // Every start counts, restarts included, while CompleteCount counts only completions.
            AttemptCount++;
            StartTime = currentTime;
            PassedTime = 0f;
            _damage = 0f;
            // Setting the state also resets LifeTimeInThisState, which takes the mission out of
            // the expiry countdown.
            MissionState = MissionState.InProgress;
            Vehicle = selectedVehicleSaleInfo;
            // A run may be started without a vehicle; the mission then tracks no damage, since
            // damage comes only from the vehicle's health events.
            if (Vehicle != null)
            {
                Vehicle.AddActiveMission(this);
                Vehicle.HealthChanged += OnVehicleHealthChanged;
            }

            if (MissionStarted != null)
                MissionStarted(this, currentTime);
            Change();
        }

        /// <summary>
        /// Ends the mission; an active mission not completed fails, any other is canceled.
        /// </summary>
        public virtual void Finish(bool completed)
        {
            // Finish(true) always completes. Finish(false) on a running mission fails it, and on
            // any other state it cancels.
            EndMission(completed ? MissionState.Finished : IsActive ? MissionState.Failed : MissionState.Canceled);
        }

        protected void Cancel()
        {
            EndMission(MissionState.Canceled);
        }

        private void EndMission(MissionState state)
        {
            var completed = state == MissionState.Finished;
            // The state is set first, so handlers of MissionFinished and Changed, and the commands
            // rechecking on Changed, see the final state.
            MissionState = state;
            // Damage stops being counted at the end of the run. The vehicle still lists the
            // mission until after MissionFinished.
            if (Vehicle != null)
                Vehicle.HealthChanged -= OnVehicleHealthChanged;

            var player = PlayerManager.Instance.Player;
            if (completed)
            {
                CompleteCount++;
                // UtcNow is used to match GetTimeSinceParentMissionFinished, which subtracts
                // LastFinishedTime from UtcNow.
                FinishedTime = LastFinishedTime = DateTime.UtcNow;
                // A BestTime of 0 or less means there is no record yet. With BestTime 50 and
                // PassedTime 42, the new best is 42; a run of 55 leaves 50.
                if (BestTime <= 0f || PassedTime < BestTime)
                    BestTime = PassedTime;

                // Each leaf of both awards is added separately, so a nested ComplexAward reaches
                // the player as its individual non-empty parts.
                foreach (var award in GetAwardLeaves(MissionAward).Concat(GetAwardLeaves(ExtraAward)))
                {
                    player.AddAward(award);
                }

                player.IncrementMissionsPassed();
                if (MissionKind == MissionKind.FreerideMission)
                    player.IncrementFreerideMissionsPassed();
            }

            // The vehicle still holds the mission while MissionFinished is raised, so the HUD shows
            // the mission's result dialog; the offers after it find the vehicle free.
            if (MissionFinished != null)
                MissionFinished(this, completed);
            if (Vehicle != null)
                Vehicle.RemoveActiveMission(this);
            Change();
        }

        /// <summary>
        /// Clears the item part of the mission award (paid out while the mission ran); the rest,
        /// e.g. a suitcase, is still given on finish.
        /// </summary>
        protected void ClearAward()
        {
            if (MissionAward == null)
                return;

            // Clears every ItemsAward inside the mission award; leaves that are not ItemsAward are
            // kept.
            foreach (var award in MissionAward.GetAwards<ItemsAward>())
            {
                award.Clear();
            }
        }

        private static IEnumerable<IAward> GetAwardLeaves(IAward award)
        {
            var complexAward = award as ComplexAward;
            // Composite awards are flattened recursively into their leaves, and the result is
            // materialized into a list.
            if (complexAward != null)
                return complexAward.Awards.SelectMany(GetAwardLeaves).ToList();

            var itemsAward = award as ItemsAward;
            // Null, empty and all-zero item awards are dropped. An ItemsAward with no items at all
            // also counts as all-zero, because All over an empty sequence is true.
            if (award == null || award is EmptyAward || itemsAward != null && itemsAward.Items.All(i => i.Quantity == 0))
                return Enumerable.Empty<IAward>();

            return new[] {award};
        }

        /// <summary>
        /// Pays cost and ends the wait after the parent mission.
        /// </summary>
        public virtual void Speedup(ItemQuantity cost)
        {
            // The Remove result is not checked here, so the cost must already be affordable; the
            // speedup command's check reports any crystals missing.
            PlayerManager.Instance.Player.Inventory.Remove(cost);
            // Adding the remaining wait to the offset makes the time since the parent finished
            // equal to the required wait, so the recomputed remaining time is 0. For example, with
            // 300 s required and 120 s passed, 180 s is remaining; the offset grows by 180 and the
            // remaining time becomes 0.
            TimeSinceParentMissionOffset += RemainTimeSinceParentMissionFinished;
            UpdateTimeSinceParentMissionFinished();

            if (OnMissionSpeedup != null)
                OnMissionSpeedup(this, cost);
            if (SpeedupCommandApplied != null)
                SpeedupCommandApplied(Id, cost);
            Change();
        }

        /// <summary>
        /// Crystals that end the wait after the parent mission now.
        /// </summary>
        public long GetSpeedupCost()
        {
            var context = new ParserContext();
            context.AddConstant(RemainTimeKey, RemainTimeSinceParentMissionFinished);
            // The player's city supplies the expression, with the remaining wait bound to
            // RemainTimeKey. The result is rounded up, so any fractional cost costs a whole
            // crystal more, for example 12.3 becomes 13.
            return (long) Math.Ceiling(ExpressionParser.ParseArithmetic(PlayerManager.Instance.Player.City.GlobalVariables.MissionTimeToGemsExpression, context).Evaluate());
        }

        /// <summary>
        /// Seconds since the parent finished (plus the speedup offset); 0 while it is not
        /// finished, a large value for a mission without parent.
        /// </summary>
        public float GetTimeSinceParentMissionFinished()
        {
            // Without a parent the time since it finished is a very large value, so any required
            // wait counts as already over.
            if (ParentMission == null)
                return int.MaxValue;
            if (!ParentMission.IsFinished)
                return 0f;

            // Wall-clock seconds since the parent last finished, plus any bought speedup offset.
            return (float) (DateTime.UtcNow - ParentMission.LastFinishedTime).TotalSeconds + TimeSinceParentMissionOffset;
        }

        public void UpdateTimeSinceParentMissionFinished()
        {
            // Clamped at 0. The remaining wait is the required time, from
            // GetRequiredTimeSinceParentMissionFinished, minus the time that has passed.
            RemainTimeSinceParentMissionFinished = Math.Max(0f, this.GetRequiredTimeSinceParentMissionFinished() - GetTimeSinceParentMissionFinished());
        }

        public virtual void UpdateTime(float deltaTime)
        {
            // ExpireRemainTime is read before the time in state advances, so
            // ExpireRemainTimeChanged fires only when the value moved; it does not move for a
            // mission that is not open.
            var expireRemainTime = ExpireRemainTime;
            LifeTimeInThisState += deltaTime;
            if (MissionTimeInStateChanged != null)
                MissionTimeInStateChanged(this, EventArgs.Empty);
            if (!expireRemainTime.Equals(ExpireRemainTime) && ExpireRemainTimeChanged != null)
                ExpireRemainTimeChanged(this, EventArgs.Empty);

            if (IsActive && !IsPaused)
            {
                // The timeout fires once, on the step that crosses the limit. With TimeLimit 60
                // and 59.5 s passed, a step of 1 s gives 60.5 s and MissionTimeout fires; later
                // steps do not fire it again.
                var wasInTime = RemainTime > 0f;
                PassedTime += deltaTime;
                if (MissionTimeChanged != null)
                    MissionTimeChanged(this, EventArgs.Empty);
                if (wasInTime && RemainTime <= 0f)
                {
                    if (MissionTimeout != null)
                        MissionTimeout(this, EventArgs.Empty);
                    Change();
                }
            }

            // The wait after the parent mission is recomputed every frame while the mission is
            // initialized. This raises RemainTimeSinceParentMissionFinishedChanged as the wait
            // counts down.
            if (_initialized)
                UpdateTimeSinceParentMissionFinished();
        }

        protected virtual void OnSelect()
        {
        }

        protected virtual void OnDeselect()
        {
        }

        public virtual void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        public override void Register(IEntityContainer container)
        {
            base.Register(container);
            // The awards join the same container as the mission; Unregister removes them before
            // the base class unregisters.
            if (MissionAward != null)
                MissionAward.Register(container);
            if (ExtraAward != null)
                ExtraAward.Register(container);
        }

        public override void Unregister(IEntityContainer container)
        {
            if (MissionAward != null)
                MissionAward.Unregister(container);
            if (ExtraAward != null)
                ExtraAward.Unregister(container);
            base.Unregister(container);
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            if (MissionAward != null)
                MissionAward.Initialize();
            if (ExtraAward != null)
                ExtraAward.Initialize();
            // The commands are created before the first recomputation of the wait, so its change
            // event reaches the new commands and their start check sees the current wait.
            CreateCommands();
            UpdateTimeSinceParentMissionFinished();
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            // The commands are removed before the awards are uninitialized, so no command rechecks
            // against a torn-down award.
            DeleteCommands();
            if (MissionAward != null)
                MissionAward.Uninitialize();
            if (ExtraAward != null)
                ExtraAward.Uninitialize();
            return true;
        }

        public void Change()
        {
            Change(EventArgs.Empty);
        }

        public void Change(EventArgs args)
        {
            if (Changed != null)
                Changed(this, args);
        }

        private void OnParentMissionFinished(IMission mission, bool completed)
        {
            // The lock state is reported on every parent finish, whether or not the parent was
            // completed.
            if (IsLockedChanged != null)
                IsLockedChanged(IsLocked);
            UpdateTimeSinceParentMissionFinished();
            Change();
        }

        private void OnVehicleHealthChanged(VehicleSaleInfo vehicleSaleInfo, float after, float before)
        {
            if (after < before)
            {
                // Only a loss of health counts, scaled by the vehicle's Durability. A drop from
                // 0.8 to 0.7 with Durability 200 adds 20 to the damage; repairs never reduce it.
                _damage += (before - after) * vehicleSaleInfo.Durability;
                Change();
            }
        }

        /// <summary>
        /// Why the vehicle cannot take this mission, or Ok.
        /// </summary>
        protected ICommandData CheckVehicle(VehicleSaleInfo vehicle)
        {
            // The order of the checks decides which reason is reported, so a locked vehicle that
            // does not fit the mission reports VehicleIsLocked.
            if (vehicle == null || !vehicle.IsPurchased)
                return CommandData.GetData(CommandStatus.VehicleNotPurchased);
            if (vehicle.IsLocked)
                return CommandData.GetData(CommandStatus.VehicleIsLocked);
            if (!IsEnabledForVehicle(vehicle))
                return new IncorrectVehicleCommandData(vehicle.VehicleKind, VehicleKind);
            if (vehicle.IsBroken)
                return CommandData.GetData(CommandStatus.VehicleIsBroken);
            // Any other active mission on the vehicle blocks the start, except a ComplexMission
            // that contains this mission.
            if (vehicle.ActiveMissions.Any(m => m != this && !(m is ComplexMission && ((ComplexMission) m).Missions.Contains(this))))
                return CommandData.GetData(CommandStatus.AnotherMissionStarted);
            return CommandData.Ok;
        }

        #endregion

        #region Nested commands

        /// <summary>
        /// A start check that can be run for a given vehicle.
        /// </summary>
        public interface ICheckCanExecuteWithVehicle
        {
            ICommandData CanInternalExecute(VehicleSaleInfo vehicleSaleInfo);
        }

        /// <summary>
        /// Base of the mission commands: rechecks whenever the mission, the player's inventory or
        /// level, or the garage selection changes.
        /// </summary>
        protected abstract class MissionCommand : AbstractCommand
        {
            /// <summary>
            /// The mission whose state, wait and vehicle the derived commands check.
            /// </summary>
            protected AbstractMission _mission;

            protected MissionCommand(AbstractMission mission, Action action) : base(action)
            {
                _mission = mission;
            }

            protected override void SubscribeEvents()
            {
                // The subscriptions cover every input of the derived checks: mission state,
                // crystals and other items, player level, and the selected vehicle.
                var player = PlayerManager.Instance.Player;
                _mission.Changed += OnChanged;
                _mission.RemainTimeSinceParentMissionFinishedChanged += CheckCanExecute;
                player.Inventory.Changed += OnChanged;
                player.LevelChanged += OnLevelChanged;
                player.Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            }

            protected override void UnsubscribeEvents()
            {
                var player = PlayerManager.Instance.Player;
                _mission.Changed -= OnChanged;
                _mission.RemainTimeSinceParentMissionFinishedChanged -= CheckCanExecute;
                player.Inventory.Changed -= OnChanged;
                player.LevelChanged -= OnLevelChanged;
                player.Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            }

            private void OnChanged(object sender, EventArgs e)
            {
                CheckCanExecute();
            }

            private void OnLevelChanged(long level)
            {
                CheckCanExecute();
            }

            private void OnVehicleInfoSelectionChanged(VehicleSaleInfo current, VehicleSaleInfo previous)
            {
                CheckCanExecute();
            }
        }

        /// <summary>
        /// Starts the mission with the selected vehicle.
        /// </summary>
        protected class MissionStartCommand : MissionCommand, ICheckCanExecuteWithVehicle
        {
            public MissionStartCommand(AbstractMission mission)
                : base(mission, () => mission.Start(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo, UnityEngine.Time.time))
            {
            }

            protected override ICommandData InternalCanExecute()
            {
                return CanInternalExecute(PlayerManager.Instance.Player.Garage.SelectedVehicleInfo);
            }

            public virtual ICommandData CanInternalExecute(VehicleSaleInfo vehicleSaleInfo)
            {
                // A running mission cannot be started again, but an ended one can, which is a
                // restart.
                if (_mission.IsActive)
                    return CommandData.GetData(CommandStatus.IncorrectMissionState);
                if (_mission.ExpireRemainTime <= 0f)
                    return CommandData.GetData(CommandStatus.MissionExpired);

                var vehicleData = _mission.CheckVehicle(vehicleSaleInfo);
                if (!vehicleData.IsOk())
                    return vehicleData;
                if (_mission.RemainTimeSinceParentMissionFinished > 0f)
                    return new NotAvailableForSecondsCommandData(_mission.RemainTimeSinceParentMissionFinished);

                // A condition that evaluates to null is treated as Ok.
                return _mission.StartCondition.Evaluate() ?? CommandData.Ok;
            }
        }

        /// <summary>
        /// Completes the mission while it runs in time.
        /// </summary>
        protected class MissionFinishCommand : MissionCommand
        {
            public MissionFinishCommand(AbstractMission mission) : base(mission, () => mission.Finish(true))
            {
            }

            protected override ICommandData InternalCanExecute()
            {
                // Canceled is checked before the active check so that a canceled mission reports
                // MissionCanceled rather than a generic state error.
                if (_mission.MissionState == MissionState.Canceled)
                    return CommandData.GetData(CommandStatus.MissionCanceled);
                if (!_mission.IsActive)
                    return CommandData.GetData(CommandStatus.IncorrectMissionState);
                if (_mission.RemainTime <= 0f)
                    return CommandData.GetData(CommandStatus.OutOfTimeLimit);
                return CommandData.Ok;
            }
        }

        /// <summary>
        /// Fails the mission. The data is FailCommandData, ok when there is a reason to fail (time
        /// out, vehicle broken or too damaged).
        /// </summary>
        protected class MissionFailCommand : MissionCommand
        {
            public MissionFailCommand(AbstractMission mission) : base(mission, () => mission.Finish(false))
            {
            }

            protected override ICommandData InternalCanExecute()
            {
                if (!_mission.IsActive)
                    return CommandData.GetData(CommandStatus.IncorrectMissionState);
                if (_mission.RemainTime <= 0f)
                    return FailCommandData.GetData(CommandStatus.OutOfTimeLimit);
                // && binds tighter than ||: the mission fails when the vehicle is present and
                // broken, or when the accumulated damage exceeds DamageLimit, with or without a
                // vehicle.
                if (_mission.Vehicle != null && _mission.Vehicle.IsBroken || _mission._damage > _mission.DamageLimit)
                    return FailCommandData.GetData(CommandStatus.VehicleIsBroken);
                return FailCommandData.Ok;
            }
        }

        protected class MissionCancelCommand : MissionCommand
        {
            /// <summary>
            /// Cancel is passed as a method group, so the command calls the mission's Cancel
            /// directly.
            /// </summary>
            public MissionCancelCommand(AbstractMission mission) : base(mission, mission.Cancel)
            {
            }

            protected override ICommandData InternalCanExecute()
            {
                return _mission.IsActive ? CommandData.Ok : CommandData.GetData(CommandStatus.IncorrectMissionState);
            }
        }

        /// <summary>
        /// Buys the end of the wait after the parent mission with crystals.
        /// </summary>
        protected class MissionSpeedupCommand : MissionCommand
        {
            public MissionSpeedupCommand(AbstractMission mission)
                : base(mission, () => mission.Speedup(new ItemQuantity(ItemType.Crystal, mission.GetSpeedupCost())))
            {
            }

            protected override ICommandData InternalCanExecute()
            {
                // With no wait left, there is nothing to buy, and the command reports Error.
                if (_mission.RemainTimeSinceParentMissionFinished <= 0f)
                    return CommandData.GetData(CommandStatus.Error);

                var cost = _mission.GetSpeedupCost();
                var crystals = PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Crystal);
                // The data carries the missing crystals and the full cost. With a cost of 13 and 5
                // crystals held, the data is 8 missing of 13; with 20 crystals, the missing amount
                // is clamped to 0.
                return new ItemQuantityCommandData(ItemType.Crystal, Math.Max(0L, cost - crystals), cost);
            }
        }

        #endregion
    }
}
