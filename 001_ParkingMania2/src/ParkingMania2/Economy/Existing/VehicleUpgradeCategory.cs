/*
 * Groups the upgrades of one vehicle that share an UpgradeType and keeps them consistent: at most
 * one is enabled, mirrored in EnabledUpgrade, and the category's NewCount is the sum of its
 * upgrades' counts unless it is locked or in random mode. Initialize subscribes to each upgrade's
 * Changed, EnabledChanged, Unlocked, IsShowedChanged and NewCountChanged and relays them as its
 * own Changed or a recomputed NewCount, so child events reach the category only after it runs;
 * Uninitialize detaches them. Unlock opens the category through its first upgrade, and
 * ChooseRandom rotates the enabled upgrade when random mode is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Config;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class VehicleUpgradeCategory : AbstractEntity, ILockable, IChangable<EventArgs>, IConfigurable
    {
        public UpgradeType UpgradeType;

        public string CarId;

        /// <summary>
        /// Finds the sale info whose Id equals CarId, or null when none matches.
        /// </summary>
        public VehicleSaleInfo Vehicle
        {
            get { return PlayerManager.Instance.Player.Garage.VehiclesSaleInfos.FirstOrDefault(v => v.Id.Equals(CarId)); }
        }

        public VehicleUpgrade _enabledUpgrade;

        /// <summary>
        /// Disables the old upgrade before enabling the new one, then raises EnabledUpgradeChanged.
        /// After Initialize each IsEnabled change re-enters OnVehicleUpgradeEnabledChanged:
        /// switching from A to B with no other upgrade enabled first disables A, which sets
        /// EnabledUpgrade to null and raises (null, A), then enabling B leaves it at B, so
        /// listeners see (null, A) followed by (B, A).
        /// </summary>
        public VehicleUpgrade EnabledUpgrade
        {
            get { return _enabledUpgrade; }
            set
            {
                if (_enabledUpgrade != value)
                {
                    VehicleUpgrade oldEnabledUpgrade = _enabledUpgrade;

                    if (_enabledUpgrade != null)
                    {
                        _enabledUpgrade.IsEnabled = false;
                    }
                    _enabledUpgrade = value;
                    if (_enabledUpgrade != null)
                    {
                        _enabledUpgrade.IsEnabled = true;
                    }

                    if (EnabledUpgradeChanged != null)
                    {
                        EnabledUpgradeChanged(_enabledUpgrade,oldEnabledUpgrade);
                    }
                }
            }
        }

        /// <summary>
        /// Must hold at least one upgrade before Unlock, which uses the first; in a Skin category
        /// every element must be a VehicleSkin, or the cast in IsUseRandom throws.
        /// </summary>
        public List<VehicleUpgrade> Upgrades;

        public event System.Action<VehicleUpgradeCategory, int> NewCountChanged;

        private int _newCount;

        public int NewCount
        {
            get { return _newCount; }
            set
            {
                if (_newCount != value)
                {
                    _newCount = value;
                    if (NewCountChanged != null)
                    {
                        NewCountChanged(this, _newCount);
                    }
                }
            }
        }

        public event EventHandler Unlocked;

        public int UnlockLevel;

        /// <summary>
        /// Starts locked with an empty list; the other constructor turns random mode on through the
        /// field, so no IsUseRandomChanged is raised and skins are not updated.
        /// </summary>
        public VehicleUpgradeCategory()
        {
            IsLocked = true;
            Upgrades = new List<VehicleUpgrade>();
        }

        public VehicleUpgradeCategory(string carId, UpgradeType upgradeType)
            : this()
        {
            CarId = carId;
            UpgradeType = upgradeType;
            _isUseRandom = true;
        }

        public bool IsLocked { get; set; }

        public event Action<bool> IsUseRandomChanged;

        #region Overrides of AbstractEntity

        /// <summary>
        /// Registers itself before its upgrades; Unregister reverses that order.
        /// </summary>
        public override void Register(IEntityContainer container)
        {
            base.Register(container);
            foreach (VehicleUpgrade upgrade in Upgrades)
            {
                upgrade.Register(container);
            }
        }

        public override void Unregister(IEntityContainer container)
        {
            foreach (VehicleUpgrade upgrade in Upgrades)
            {
                upgrade.Unregister(container);
            }
            base.Unregister(container);
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            // Each upgrade is initialized before its handlers are attached, so count changes
            // during its own Initialize are not relayed; the aggregate is recomputed once after
            // the loop instead.
            foreach (VehicleUpgrade vehicleUpgrade in Upgrades)
            {
                vehicleUpgrade.Initialize();
                vehicleUpgrade.Changed += VehicleUpgradeOnChanged;
                vehicleUpgrade.EnabledChanged += OnVehicleUpgradeEnabledChanged;
                vehicleUpgrade.Unlocked += OnVehicleUpgradeUnlocked;
                vehicleUpgrade.IsShowedChanged += OnVehicleUpgradeIsShowedChanged;
                vehicleUpgrade.NewCountChanged += OnVehicleUpgradeNewCountChanged;
            }

            NewCount = GetNewCount();

            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
            {
                return false;
            }

            // Handlers are detached before each upgrade is uninitialized, so its teardown raises
            // nothing into this category.
            foreach (VehicleUpgrade vehicleUpgrade in Upgrades)
            {
                vehicleUpgrade.Changed -= VehicleUpgradeOnChanged;
                vehicleUpgrade.EnabledChanged -= OnVehicleUpgradeEnabledChanged;
                vehicleUpgrade.Unlocked -= OnVehicleUpgradeUnlocked;
                vehicleUpgrade.IsShowedChanged -= OnVehicleUpgradeIsShowedChanged;
                vehicleUpgrade.NewCountChanged -= OnVehicleUpgradeNewCountChanged;
                vehicleUpgrade.Uninitialize();
            }
            
            return true;
        }

        #endregion

        protected virtual void VehicleUpgradeOnChanged(object sender, EventArgs eventArgs)
        {
            Change();
        }

        /// <summary>
        /// Keeps at most one upgrade enabled: when one turns on, the first other enabled upgrade is
        /// switched off, which re-enters this handler with false; Equals compares ids, not
        /// references. EnabledUpgrade is then synced to whichever upgrade is still enabled, or
        /// null.
        /// </summary>
        protected virtual void OnVehicleUpgradeEnabledChanged(object sender, Economy.MVPFramework.Events.SingleEventArgs<bool> singleEventArgs)
        {
            VehicleUpgrade upgrade = sender as VehicleUpgrade;
            if (singleEventArgs.Data)
            {
                VehicleUpgrade entity = Upgrades.FirstOrDefault(u => u.IsEnabled && !Equals(u, upgrade));
                if (entity != null)
                {
                    entity.IsEnabled = false;
                }
            }

            EnabledUpgrade = Upgrades.FirstOrDefault(u => u.IsEnabled);
        }

        protected virtual void OnVehicleUpgradeUnlocked(object sender, EventArgs eventArgs)
        {
            Change();
        }

        /// <summary>
        /// An upgrade's IsShowed change raises Changed here twice, once through this handler and
        /// once through its own Changed event.
        /// </summary>
        protected virtual void OnVehicleUpgradeIsShowedChanged(bool isShowed)
        {
            Change();
        }

        /// <summary>
        /// Any child count change triggers a full re-sum rather than an incremental update.
        /// </summary>
        private void OnVehicleUpgradeNewCountChanged(VehicleUpgrade arg1, int arg2)
        {
            NewCount = GetNewCount();
        }

        /// <summary>
        /// Excluded from serialization; the state lives in the public _isUseRandom field. Turning
        /// random mode on zeroes NewCount, and in a Skin category the flag is copied to every skin.
        /// </summary>
        [fsIgnore]
        public bool IsUseRandom
        {
            get { return _isUseRandom; }
            set
            {
                if (_isUseRandom != value)
                {
                    _isUseRandom = value;

                    if (IsUseRandomChanged != null)
                    {
                        IsUseRandomChanged(value);
                    }
                    if (UpgradeType == UpgradeType.Skin)
                    {
                        foreach (VehicleSkin skin in Upgrades.Cast<VehicleSkin>())
                        {
                            skin.IsUseRandom = (value);
                        }
                    }
                    NewCount = GetNewCount();
                }
            }
        }

        /// <summary>
        /// Candidates are unlocked upgrades other than the enabled one. Unshown ones get key
        /// int.MinValue + Level and shown ones a random non-negative key, so for non-negative
        /// levels the lowest-level unshown upgrade wins and a random shown one is taken only when
        /// all are shown. Example: unshown levels 3 and 1 plus one shown upgrade pick level 1. The
        /// winner is enabled and marked shown; false when random mode is off or nothing qualifies.
        /// </summary>
        public bool ChooseRandom(System.Random random)
        {
            if (IsUseRandom)
            {
                VehicleUpgrade newEnabled =
                    Upgrades.Where(upgrade => !upgrade.IsLocked && !Equals(upgrade, EnabledUpgrade))
                        .OrderBy(upgrade => upgrade.IsShowed ? random.Next(0, int.MaxValue) : int.MinValue + upgrade.Level)
                        .FirstOrDefault();

                if (newEnabled != null)
                {
                    EnabledUpgrade = newEnabled;
                    EnabledUpgrade.IsShowed = true;
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Example: three upgrades, two unlocked and one of those shown, give 0 + 1 + 0 = 1; a
        /// locked category or random mode gives 0.
        /// </summary>
        public virtual int GetNewCount()
        {
            if (IsLocked || IsUseRandom)
            {
                return 0;
            }

            return Upgrades.Sum(u => u.GetNewCount());
        }

        /// <summary>
        /// Returns false when already unlocked. Unlocked fires before the first upgrade is
        /// unlocked, enabled and shown; because that upgrade ends up shown it adds 0, so NewCount
        /// counts only other unlocked, unshown upgrades.
        /// </summary>
        public bool Unlock()
        {
            if (!IsLocked)
            {
                return false;
            }

            IsLocked = false;

            if (Unlocked != null)
            {
                Unlocked(this, EventArgs.Empty);
            }

            Upgrades[0].Unlock();
            EnabledUpgrade = Upgrades[0];
            Upgrades[0].IsShowed = true;

            NewCount = GetNewCount();
            return true;
        }

        #region Implementation of IChangable<EventArgs>

        public event EventHandler<EventArgs> Changed;

        public void Change()
        {
            Change(EventArgs.Empty);
        }

        public void Change(EventArgs args)
        {
            if (Changed != null)
            {
                Changed(this, args);
            }
        }

        #endregion

        #region Implementation of IConfigurable

        public void ApplyConfig(Config.IConfig config)
        {
            config.Update(this);
        }

        #endregion

        public bool _isUseRandom;

        /// <summary>
        /// Arguments are the new enabled upgrade first, then the previous one; either may be null.
        /// </summary>
        public event Action<VehicleUpgrade,VehicleUpgrade> EnabledUpgradeChanged;
    }
}
