/*
 * Per-vehicle-kind state that holds mission slots and the mission packs matching its kind, and
 * re-raises their events as its own. Initialize takes the campaign packs whose VehicleKind flags
 * overlap this state's, subscribes to each one, and restores the selection from
 * SelectedMissionPackTag. Uninitialize saves the selected pack's tag, clears the selection and
 * unsubscribes every pack. Selection stays in sync in both directions: the SelectedMissionPack
 * setter sets each pack's IsSelected, and a pack changing its IsSelected updates
 * SelectedMissionPack.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Missions.Generation;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Config;

namespace ParkingMania2.Economy
{
    /// <summary>
    /// FullSerializer leaves out fsIgnore members such as the pack list, selection and VehicleKind,
    /// so Initialize rebuilds them.
    /// </summary>
    [fsObject]
    public class CityState : AbstractEntity, IChangable<EventArgs>, IConfigurable
    {
        /// <summary>
        /// VehicleKind stays at its default here; if that default is zero, the flag test in
        /// Initialize matches no pack.
        /// </summary>
        public CityState()
        {
            MissionSlots = new List<AbstractMissionSlot>();
            MissionPacks = new List<IMissionPack>();    
        }

        public CityState(VehicleKind vehicleKind)
        {
            VehicleKind = vehicleKind;
            MissionSlots = new List<AbstractMissionSlot>();
            MissionPacks = new List<IMissionPack>();
        }

        [ConfigData]
        public MissionPackInfo DailyJobMissionPackInfo{ get; set; }

        public event Action<IMission, bool> MissionFinished;

        public event Action<IMission, float> MissionStarted;

        [fsIgnore]
        public bool _isActive;

        public bool IsActive
        {
            get { return _isActive; }
            
            set
            {
                // Activate or Deactivate and Change run only on a real change, so setting true
                // twice activates once.
                if (value != _isActive)
                {
                    _isActive = value;

                    if (_isActive)
                    {
                        Activate();
                    }
                    else
                    {
                        Deactivate();
                    }

                    Change();
                }
            }
        }

        /// <summary>
        /// Empty hooks for subclasses, called from the IsActive setter before Change.
        /// </summary>
        protected virtual void Activate()
        { }

        protected virtual void Deactivate()
        { }

        public MissionPack MissionPack { get; set; }

        public List<AbstractMissionSlot> MissionSlots { get; set; }

        [fsIgnore]
        public VehicleKind VehicleKind { get; set; }

        [fsIgnore]
        public List<IMissionPack> MissionPacks { get; protected set; }

        public event Action<IMissionPack> MissionPackAdded;

        public event Action<IMissionPack> MissionPackRemoved;

        /// <summary>
        /// Carries the selected pack's tag from Uninitialize to the next Initialize, which consumes
        /// it and then empties it.
        /// </summary>
        [fsIgnore]
        public string SelectedMissionPackTag { get; set; }

        [fsIgnore]
        IMissionPack _selectedMissionPack;

        [fsIgnore]
        public IMissionPack SelectedMissionPack
        {
            get
            {
                return _selectedMissionPack;
            }
            
            set
            {
                var oldMissionPack = _selectedMissionPack;
                var newMissionPack = value;

                // _selectedMissionPack is updated before IsSelected is set on either pack. If
                // those assignments raise IsSelectedChanged, OnMissionPackIsSelectedChanged sees
                // an already consistent selection and does nothing.
                if (oldMissionPack != newMissionPack)
                {
                    _selectedMissionPack = newMissionPack;
                    
                    if (oldMissionPack != null)
                    {
                        // Only the selected pack is subscribed to Completed, so only its
                        // completion raises SelectedMissionPackCompleted.
                        oldMissionPack.Completed -= OnSelectedMissionPackCompleted;
                        oldMissionPack.IsSelected = false;
                    }

                    if (newMissionPack != null)
                    {
                        newMissionPack.Completed += OnSelectedMissionPackCompleted;
                        newMissionPack.IsSelected = true;
                    }

                    if (SelectedMissionPackChanged != null)
                    {
                        // Handlers receive the new pack first and the old pack second; either may
                        // be null.
                        SelectedMissionPackChanged(newMissionPack, oldMissionPack);
                    }
                }
            }
        }

        public event Action<IMissionPack, IMissionPack> SelectedMissionPackChanged;

        public event Action SelectedMissionPackCompleted;

        protected void RemoveMissionPack(IMissionPack missionPack)
        {
            // Unknown packs are ignored, so removing a pack twice raises MissionPackRemoved once.
            if (MissionPacks.Contains(missionPack))
            {
                missionPack.IsSelectedChanged -= OnMissionPackIsSelectedChanged;
                missionPack.MissionStarted -= OnMissionPackMissionStarted;
                missionPack.MissionFinished -= OnMissionPackMissionFinished;
                missionPack.Changed -= OnMissionPackChanged;
                // AddMissionPack does not subscribe Completed; removing a handler that was never
                // added is a no-op.
                missionPack.Completed -= OnSelectedMissionPackCompleted;

                MissionPacks.Remove(missionPack);

                if (MissionPackRemoved != null)
                {
                    MissionPackRemoved(missionPack);
                }
            }
        }

        protected void AddMissionPack(IMissionPack missionPack)
        {
            // Duplicate packs are ignored, so handlers are never attached twice.
            if (!MissionPacks.Contains(missionPack))
            {
                MissionPacks.Add(missionPack);

                missionPack.IsSelectedChanged += OnMissionPackIsSelectedChanged;
                missionPack.MissionStarted += OnMissionPackMissionStarted;
                missionPack.MissionFinished += OnMissionPackMissionFinished;
                missionPack.Changed += OnMissionPackChanged;

                if (MissionPackAdded != null)
                {
                    MissionPackAdded(missionPack);
                }
            }
        }

        public int RequiredCampaignMissions
        {
            get
            {
                // This value is read from the player's city globals, not from this state.
                return PlayerManager.Instance.Player.City.GlobalVariables.FreeridePackRequiredMissions;
            }
        }

        private void OnSelectedMissionPackCompleted()
        {
            if (SelectedMissionPackCompleted != null)
            {
                SelectedMissionPackCompleted();
            }
        }

        private void OnMissionPackChanged(object sender, EventArgs eventArgs)
        {
            Change(eventArgs);
        }

        private void OnMissionPackMissionFinished(IMissionPack missionPack, IMission mission, bool arg3)
        {
            if (MissionFinished != null)
            {
                MissionFinished(mission, arg3);
            }
        }

        private void OnMissionPackMissionStarted(IMissionPack missionPack, IMission mission, float arg3)
        {
            if (MissionStarted != null)
            {
                MissionStarted(mission, arg3);
            }
        }

        private void OnMissionPackIsSelectedChanged(IMissionPack missionPack, bool isSelected)
        {
            // A selected pack deselecting itself clears the selection. A different pack selecting
            // itself becomes the selection, and the setter then deselects the previous pack. A
            // deselect from any pack that is not selected is ignored.
            if (SelectedMissionPack == missionPack && !isSelected)
            {
                SelectedMissionPack = null;
            }
            else if (SelectedMissionPack != missionPack)
            {
                if (isSelected)
                {
                    SelectedMissionPack = missionPack;
                }
            }
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            // VehicleKind is treated as bit flags; for example, a pack of kind 0b011 overlaps a
            // state of kind 0b010.
            foreach (var missionPack in PlayerManager.Instance.Player.Campaign.MissionPacks.Where(pack => (pack.VehicleKind & VehicleKind) != 0))
            {
                AddMissionPack(missionPack);
            }

            // If no tag matches, this yields null and the selection stays empty.
            SelectedMissionPack = MissionPacks.FirstOrDefault(p => p.MissionPackInfo.MissionPackTag == SelectedMissionPackTag);

            SelectedMissionPackTag = string.Empty;

            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
            {
                return false;
            }

            // The tag is saved before the selection is cleared, so the next Initialize can restore
            // it.
            SelectedMissionPackTag = SelectedMissionPack == null ? string.Empty : SelectedMissionPack.MissionPackInfo.MissionPackTag;
            SelectedMissionPack = null;

            // ToList copies the packs because RemoveMissionPack removes from MissionPacks during
            // the loop.
            foreach (var missionPack in MissionPacks.ToList())
            {
                RemoveMissionPack(missionPack);
            }

            MissionPacks.Clear();

            return true;
        }

        public void ApplyConfig(IConfig config)
        {
            // The config object decides which members of this state it updates.
            config.Update(this);
        }

        public event EventHandler<EventArgs> Changed;

        public void Change()
        {
            // Raises Changed with EventArgs.Empty; pack changes instead forward their own args
            // through OnMissionPackChanged.
            Change(EventArgs.Empty);
        }

        public void Change(EventArgs args)
        {
            if (Changed != null)
            {
                Changed(this, args);
            }
        }
    }
}
