/*
 * Keeps an ordered list of missions, subscribes to their events and to the player's garage, and
 * derives pack-level flags from them. Register runs before Initialize, since it removes null
 * entries that Initialize's loop would dereference. Initialize chains the missions by index and
 * parent, attaches handlers and computes selection, completion, removal and lock state;
 * Uninitialize detaches everything again. Mission events pass through the pack's handlers, which
 * recompute flags and raise pack events plus Changed. After Complete, UpdateTime ages the pack
 * until CanRemove turns true, and in the main menu it swaps out ended freeride missions through
 * RecreateMission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.MissionLogic.Campaign;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace ParkingMania2.Economy.Missions
{
    [fsObject]
    public class MissionPack : AbstractEntity, IMissionPack, IExpiring
    {
        [ConfigData]
        protected MissionPackInfo _missionPackInfo;

        /// <summary>
        /// Serialized time counted since completion; UpdateTime only adds to it while IsComplete is
        /// true.
        /// </summary>
        [fsProperty]
        public float _lifeTime;

        /// <summary>
        /// Not serialized, so selection starts false after loading.
        /// </summary>
        [fsIgnore]
        protected bool _isSelected;

        [fsIgnore]
        protected bool _isLocked;

        /// <summary>
        /// Neither removal nor completion flag is serialized; Initialize recomputes both through
        /// UpdateCanComplete and UpdateCanRemove.
        /// </summary>
        [fsIgnore]
        private bool _canRemove;

        [fsIgnore]
        private bool _canComplete;

        /// <summary>
        /// Initialize sets this to the first mission whose IsSelected is true.
        /// </summary>
        private IMission _selectedMission;

        /// <summary>
        /// With an infinite ExpireTimeLimit, ExpireRemainTime stays infinite, so IsExpired and
        /// CanRemove stay false.
        /// </summary>
        public MissionPack()
        {
            Missions = new List<IMission>();
            ExpireTimeLimit = float.PositiveInfinity;
        }

        /// <summary>
        /// The missions are copied into a new list, so later changes to the passed sequence do not
        /// alter the pack.
        /// </summary>
        public MissionPack(IEnumerable<IMission> missions, VehicleKind vehicleKind, float expireTimeLimit)
        {
            Missions = new List<IMission>(missions);
            VehicleKind = vehicleKind;
            ExpireTimeLimit = expireTimeLimit;
        }

        public MissionPackInfo MissionPackInfo
        {
            get { return _missionPackInfo; }
            set { _missionPackInfo = value; }
        }

        public event Action<bool> CanRemoveChanged;

        public event Action<bool> CanCompleteChanged;

        public event Action<IMissionPack, IMission, bool> MissionFinished;

        public event Action<IMissionPack, IMission, float> MissionStarted;

        public event Action Completed;

        public event EventHandler<EventArgs> ExpireRemainTimeChanged;

        public bool IsEnabledForVehicle(VehicleSaleInfo vehicleSaleInfo)
        {
            // VehicleKind is used as a bit set, and one shared bit is enough: a pack kind of
            // 0b0110 matches a vehicle kind of 0b0100 but not 0b0001. A null vehicle never
            // matches.
            return vehicleSaleInfo != null && (vehicleSaleInfo.VehicleKind & VehicleKind) != 0;
        }

        public VehicleKind VehicleKind { get; set; }

        public float ExpireTimeLimit { get; set; }

        public float ExpireRemainTime
        {
            get
            {
                // Infinite while there is no limit or the pack is not complete; otherwise the
                // limit minus LifeTime, clamped at zero. With a limit of 60, a LifeTime of 45
                // gives 15 and a LifeTime of 70 gives 0.
                return float.IsPositiveInfinity(ExpireTimeLimit) || !IsComplete ? float.PositiveInfinity : Math.Max(0, ExpireTimeLimit - LifeTime);
            }
        }

        /// <summary>
        /// True only for a completed pack with a finite limit that LifeTime has reached.
        /// </summary>
        public bool IsExpired { get { return ExpireRemainTime <= 0; } }

        [fsIgnore]
        public float LifeTime
        {
            get { return _lifeTime; }
            protected set { _lifeTime = value; }
        }

        public IAward Award { get; set; }

        public bool IsAwardApplied { get; set; }

        [fsIgnore]
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;

                    if (IsSelectedChanged != null)
                    {
                        IsSelectedChanged(this, _isSelected);
                    }
                }
            }
        }

        [fsIgnore]
        public virtual bool IsLocked
        {
            get { return _isLocked; }
            protected set
            {
                if (_isLocked != value)
                {
                    _isLocked = value;

                    if (LockedChanged != null)
                    {
                        LockedChanged(this, _isLocked);
                    }
                }
            }
        }

        /// <summary>
        /// Gives 1 only while the first unfinished mission is initialized and not yet shown;
        /// otherwise 0.
        /// </summary>
        public int NewCount
        {
            get
            {
                return IsShowed ? 0 : 1;
            }
        }

        public event Action<IMissionPack, bool> IsSelectedChanged;
        public event Action<IMissionPack, bool> LockedChanged;

        public event Action<IMission, IMission> SelectedMissionChanged;

        /// <summary>
        /// This setter, like those for CanComplete, IsSelected, IsLocked and SelectedMission,
        /// raises its event only when the value really changes, so the repeated Update calls stay
        /// quiet.
        /// </summary>
        public bool CanRemove
        {
            get { return _canRemove; }
            set
            {
                if (_canRemove != value)
                {
                    _canRemove = value;

                    if (CanRemoveChanged != null)
                    {
                        CanRemoveChanged(_canRemove);
                    }
                }
            }
        }

        public bool CanComplete
        {
            get { return _canComplete; }
            set
            {
                if (_canComplete != value)
                {
                    _canComplete = value;

                    if (CanCompleteChanged != null)
                    {
                        CanCompleteChanged(_canComplete);
                    }
                }
            }
        }

        public List<IMission> Missions { get; set; }

        [fsIgnore]
        public bool IsComplete { get; protected set; }

        /// <summary>
        /// Handlers get the new mission first and the old one second.
        /// </summary>
        public IMission SelectedMission
        {
            get { return _selectedMission; }
            set
            {
                var oldMission = _selectedMission;
                var newMission = value;

                if (oldMission != newMission)
                {
                    _selectedMission = newMission;

                    if (SelectedMissionChanged != null)
                    {
                        SelectedMissionChanged(newMission, oldMission);
                    }
                }
            }
        }

        public IEnumerable<IMission> AvailableMissions
        {
            // Evaluated lazily, so each enumeration reads the missions' IsFinished values at that
            // moment.
            get { return Missions.Where(m => !m.IsFinished); }
        }

        /// <summary>
        /// Both default award ids are read from the current player's city global variables on each
        /// access.
        /// </summary>
        public static string DefaultFreerideStoreSuitcaseAwardId
        {
            get { return PlayerManager.Instance.Player.City.GlobalVariables.FreeridePackSuitcaseId; }
        }

        public static string DefaultCampaignStoreSuitcaseAwardId
        {
            get { return PlayerManager.Instance.Player.City.GlobalVariables.CampaignPackSuitcaseId;  }
        }

        /// <summary>
        /// Counts as shown when nothing is unfinished, when the first unfinished mission is not yet
        /// initialized, or when that mission has been shown. Assigned values are ignored.
        /// </summary>
        public virtual bool IsShowed
        {
            get
            {
                var firstAvailableMission = FirstAvailableMission();
                return firstAvailableMission == null || !firstAvailableMission.IsInitialized || firstAvailableMission.IsShowed;

            }
            set { }
        }

        public IMission FirstAvailableMission()
        {
            return Missions.FirstOrDefault(m => m.IsFinished == false);
        }

        public int CompletedMissionCount()
        {
            return Missions.Count(mission => mission.IsFinished);
        }

        public int MissionsCount()
        {
            return Missions.Count;
        }

        /// <summary>
        /// Gives an empty string for an empty pack or a null first entry. Otherwise the first
        /// mission decides, whether or not it is finished.
        /// </summary>
        public string GetRequiredVehicleId()
        {
            if (MissionsCount() < 1)
            {
                return string.Empty;
            }

            var firstMission = Missions.FirstOrDefault();
            if (firstMission == null)
            {
                return string.Empty;
            }

            return firstMission.GetRequiredVehicleId();
        }

        /// <summary>
        /// Backing delegate for Changed; both Change overloads raise it with this pack as sender.
        /// </summary>
        private EventHandler<EventArgs> _changedEvent;

        public event EventHandler<EventArgs> Changed
        {
            add { _changedEvent += value; }
            remove { _changedEvent -= value; }
        }

        public void Change()
        {
            Change(EventArgs.Empty);
        }

        public void Change(EventArgs args)
        {
            if (_changedEvent != null)
            {
                _changedEvent(this, args);
            }
        }

        public event Action<bool> IsShowedChanged;

        public override void Register(IEntityContainer container)
        {
            base.Register(container);

            // Null entries are removed before registering, so the later loops over Missions never
            // meet a null.
            Missions.RemoveAll(mission => mission == null);

            foreach (var mission in Missions)
            {
                mission.Register(container);
            }
        }

        /// <summary>
        /// Missions are unregistered before the pack, the reverse of the order in Register.
        /// </summary>
        public override void Unregister(IEntityContainer container)
        {
            foreach (var mission in Missions)
            {
                mission.Unregister(container);
            }

            base.Unregister(container);
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            // Builds a chain in which each mission gets the next index and the previous mission as
            // parent. Three missions get indices 0, 1 and 2, with parents null, the first and the
            // second.
            var previousMission = default(IMission);
            foreach (var mission in Missions)
            {
                mission.MissionIndex = previousMission != null ? previousMission.MissionIndex + 1 : 0;
                mission.ParentMission = previousMission;

                mission.Initialize();

                mission.MissionFinished += OnMissionFinished;
                mission.MissionStarted += OnMissionStarted;
                mission.IsShowedChanged += OnMissionIsShowedChanged;
                mission.IsSelectedChanged += OnMissionIsSelectedChanged;

                previousMission = mission;
            }

            SelectedMission = Missions.FirstOrDefault(m => m.IsSelected);

            // TrueForAll is true for an empty list, so an empty or fully finished pack loads as
            // complete, and UpdateCanComplete then leaves CanComplete false.
            IsComplete = Missions.TrueForAll(m => m.IsFinished);

            UpdateCanComplete();

            UpdateCanRemove();

            // These garage subscriptions are removed again in Uninitialize.
            PlayerManager.Instance.Player.Garage.VehicleUnlocked += OnVehicleUnlocked;
            PlayerManager.Instance.Player.Garage.SelectedVehicleChanged += OnSelectedVehicleChanged;

            UpdateIsLocked();

            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
            {
                return false;
            }

            PlayerManager.Instance.Player.Garage.VehicleUnlocked -= OnVehicleUnlocked;
            PlayerManager.Instance.Player.Garage.SelectedVehicleChanged -= OnSelectedVehicleChanged;

            // Clearing the selection raises SelectedMissionChanged with the old mission before the
            // mission handlers are detached.
            SelectedMission = null;

            foreach (var mission in Missions)
            {
                mission.IsSelectedChanged -= OnMissionIsSelectedChanged;
                mission.IsShowedChanged -= OnMissionIsShowedChanged;
                mission.MissionFinished -= OnMissionFinished;
                mission.MissionStarted -= OnMissionStarted;

                mission.Uninitialize();
            }

            return true;
        }

        private void OnMissionStarted(IMission mission, float time)
        {
            if (MissionStarted != null)
            {
                MissionStarted(this, mission, time);
            }

            Change();
        }

        public bool UpdateCanComplete()
        {
            // True only while every mission is finished and Complete has not yet run.
            var canComplete = !IsComplete && Missions.TrueForAll(m => m.IsFinished);
            CanComplete = canComplete;
            return canComplete;
        }

        /// <summary>
        /// Does nothing unless CanComplete is true. Afterwards IsComplete blocks a second
        /// completion, and CanRemove stays false until the pack has expired.
        /// </summary>
        public void Complete()
        {
            if (CanComplete)
            {
                IsComplete = true;

                UpdateCanComplete();

                UpdateCanRemove();

                if (Completed != null)
                {
                    Completed();
                }

                Change();
            }
        }

        private void OnMissionFinished(IMission mission, bool completed)
        {
            // Checked first because a finished mission lifts the lock, which needs zero finished
            // missions.
            UpdateIsLocked();

            if (MissionFinished != null)
            {
                MissionFinished(this, mission, completed);
            }

            UpdateCanComplete();

            // The first unfinished mission may now be a different one, so listeners get the
            // recalculated IsShowed.
            if (IsShowedChanged != null)
            {
                IsShowedChanged(IsShowed);
            }

            Change();
        }

        /// <summary>
        /// Replaces only non-campaign freeride missions; any other mission is left alone and null
        /// is returned. The old mission is detached, uninitialized, unregistered and removed from
        /// the pack and, when present, from the player's campaign list. A new mission is then
        /// generated from its config, given the old record and put into the same positions.
        /// </summary>
        public IMission RecreateMission(IMission mission)
        {
            var ffMission = mission as AbstractFreerideMission;
            if (ffMission != null && ffMission.FreerideMissionType != FreerideMissionType.Campaign)
            {
                var player = EntityContainer.Instance.GetModelById<Player>("Player");

                var wasSelected = ffMission.IsSelected;

                var missionIndex = Missions.IndexOf(ffMission);
                // -1 when there is no player or the campaign list lacks the mission; the campaign
                // removal and insertion are then skipped.
                var campaignIndex = player == null ? -1 : player.Campaign.Missions.IndexOf(ffMission);

                ffMission.IsSelectedChanged -= OnMissionIsSelectedChanged;
                ffMission.IsShowedChanged -= OnMissionIsShowedChanged;
                ffMission.MissionFinished -= OnMissionFinished;
                ffMission.MissionStarted -= OnMissionStarted;
                ffMission.Uninitialize();
                ffMission.Unregister(EntityContainer.Instance);
                Missions.RemoveAt(missionIndex);

                if (campaignIndex >= 0)
                {
                    player.Campaign.Missions.RemoveAt(campaignIndex);
                }
                
                IMission newMission = null;

                if (ffMission.ConfigMissionInfo != null)
                {
                    newMission = MissionPackGenerator.GenerateMission(ffMission.ConfigMissionInfo.Value, ffMission.CompleteCount);

                    if (newMission != null)
                    {
                        // The replacement takes over the old id, start condition, counters,
                        // timings and shown flag.
                        newMission.SetId(ffMission.Id);
                        newMission.ConfigMissionInfo = ffMission.ConfigMissionInfo;
                        newMission.StartConditionExpression = ffMission.StartConditionExpression;
                        newMission.CompleteCount = ffMission.CompleteCount;
                        newMission.AttemptCount = ffMission.AttemptCount;
                        newMission.FinishedTime = ffMission.FinishedTime;
                        newMission.LastFinishedTime = ffMission.LastFinishedTime;
                        newMission.BestTime = ffMission.BestTime;
                        newMission.TimeSinceParentMissionOffset = ffMission.TimeSinceParentMissionOffset;
                        newMission.IsShowed = ffMission._isShowed;

                        Missions.Insert(missionIndex, newMission);

                        if (campaignIndex >= 0)
                        {
                            player.Campaign.Missions.Insert(campaignIndex, newMission);
                        }

                        // Registered before Initialize, the same order the pack follows. Index and
                        // parent are copied from the old mission instead of being recomputed.
                        newMission.Register(EntityContainer.Instance);
                        newMission.MissionIndex = ffMission.MissionIndex;
                        newMission.ParentMission = ffMission.ParentMission;
                        newMission.Initialize();

                        newMission.MissionFinished += OnMissionFinished;
                        newMission.MissionStarted += OnMissionStarted;
                        newMission.IsShowedChanged += OnMissionIsShowedChanged;
                        newMission.IsSelectedChanged += OnMissionIsSelectedChanged;
                    }

                    // Relinks the mission whose parent was the old one, to the replacement or,
                    // when none was generated, to the old mission's own parent, so the chain has
                    // no gap.
                    var childMission = Missions.FirstOrDefault(m => m.ParentMission == ffMission);
                    if (childMission != null)
                    {
                        if (newMission != null)
                        {
                            childMission.ParentMission = newMission;
                        }
                        else
                        {
                            childMission.ParentMission = ffMission.ParentMission;
                        }
                    }

                    Change();
                }

                // Keeps the pack's and the state machine's selected mission in step. It becomes
                // null if no replacement was generated.
                if (wasSelected)
                {
                    SelectedMission = newMission;
                    FsmHelper.FsmInfo.SelectedMissionState.Mission = newMission;
                }

                return newMission;
            }
            return null;
        }

        /// <summary>
        /// Follows the missions' own flags: deselecting the current mission clears the selection,
        /// and selecting another mission replaces it. Deselecting a mission that is not current is
        /// ignored.
        /// </summary>
        void OnMissionIsSelectedChanged(IMission mission, bool isSelected)
        {
            if (SelectedMission == mission)
            {
                if (!isSelected)
                {
                    SelectedMission = null;
                }
            }
            else if (SelectedMission != mission)
            {
                if (isSelected)
                {
                    SelectedMission = mission;
                }
            }
        }

        /// <summary>
        /// A newly unlocked vehicle may pass the first mission's start check, so the lock is
        /// recomputed and IsShowed is reported again.
        /// </summary>
        private void OnVehicleUnlocked(VehicleSaleInfo vehicleSaleInfo)
        {
            UpdateIsLocked();

            if (IsShowedChanged != null)
            {
                IsShowedChanged(IsShowed);
            }
        }

        private void OnSelectedVehicleChanged(VehicleSaleInfo vehicleSaleInfo, EventArgs eventArgs)
        {
            UpdateIsLocked();
        }

        private void OnMissionIsShowedChanged(bool b)
        {
            if (IsShowedChanged != null)
            {
                IsShowedChanged(IsShowed);
            }
        }

        /// <summary>
        /// Only a completed pack ages. LifeTime grows by deltaTime, ExpireRemainTimeChanged fires
        /// when the remaining time changes or deltaTime is positive, and CanRemove is then
        /// refreshed.
        /// </summary>
        public void UpdateTime(float deltaTime)
        {
            if (IsComplete)
            {
                var prevRemainTime = ExpireRemainTime;
                LifeTime += deltaTime;

                if (!ExpireRemainTime.Equals(prevRemainTime) || deltaTime > 0)
                {
                    if (ExpireRemainTimeChanged != null)
                    {
                        ExpireRemainTimeChanged(this, EventArgs.Empty);
                    }
                }

                UpdateCanRemove();
            }

            // Loops over a copy because RecreateMission removes and inserts entries in Missions
            // during the loop.
            foreach (var mission in Missions.ToList())
            {
                mission.UpdateTime(deltaTime);

                // In the main menu a mission that is canceled, failed or finished is replaced;
                // RecreateMission leaves campaign missions untouched.
                if (GameInfo.IsMainMenu)
                {
                    if (mission.MissionState == MissionState.Canceled ||
                        mission.MissionState == MissionState.Failed ||
                        mission.MissionState == MissionState.Finished)
                    {
                        RecreateMission(mission);
                    }
                }
            }
        }

        private void UpdateCanRemove()
        {
            // Removable only once complete and expired. With a limit of 60 this happens when
            // LifeTime reaches 60, and it never happens with an infinite limit.
            CanRemove = IsComplete && IsExpired;
        }

        /// <summary>
        /// Locked only while no mission is finished, the pack is not empty, its first entry is an
        /// AbstractMission and no garage vehicle passes that mission's start check. An empty garage
        /// also locks it, since All is true for an empty set.
        /// </summary>
        private void UpdateIsLocked()
        {
            var vehicleInfos = PlayerManager.Instance.Player.Garage.VehiclesSaleInfos;

            IsLocked = CompletedMissionCount() == 0 &&
                       Missions.Count > 0 &&
                       Missions.First() is AbstractMission &&
                       vehicleInfos.All(v => !((AbstractMission) Missions.First()).CanStartWithVehicle(v).IsOk());
        }
    }
}
