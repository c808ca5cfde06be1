/*
 * Models one cosmetic upgrade of a garage vehicle: its lock, shown, enabled and selected-colour
 * state, each behind a property whose setter acts only on a real change and then raises a matching
 * event. The "new" badge count is derived from the lock and shown state by GetNewCount and pushed
 * into NewCount whenever Unlock, Initialize or the IsShowed setter changes an input, so
 * NewCountChanged subscribers stay current. A parent category, found through the player's garage
 * by CarId and UpgradeType, supplies the values fed to a parsed expression that yields the card
 * selection probability. Identity is defined by CarId and UpgradeId.
 */
using System;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class VehicleUpgrade : AbstractEntity, ILockable, IConfigurable, IChangable<EventArgs>, IShowable
    {
        public string CarId;

        public string UpgradeId;

        /// <summary>
        /// Backing state for IsEnabled; writing this field directly skips EnabledChanged.
        /// </summary>
        public bool _isEnabled;

        public event System.Action<VehicleUpgrade, int> SelectedColorIndexChanged;

        public int _selectedColorIndex;

        /// <summary>
        /// Raises SelectedColorIndexChanged and then the general Changed event, but only when the
        /// index actually differs, so assigning the same index is silent.
        /// </summary>
        public int SelectedColorIndex
        {
            get { return _selectedColorIndex; }
            set
            {
                if (_selectedColorIndex != value)
                {
                    _selectedColorIndex = value;
                    if (SelectedColorIndexChanged != null)
                    {
                        SelectedColorIndexChanged(this,_selectedColorIndex);
                    }
                    Change();
                }
            }
        }

        public event System.Action<object> VehicleUpgradeObjectChanged;

        private object _vehicleUpgradeObject;

        /// <summary>
        /// The comparison is by reference, so a different but equal object still counts as a
        /// change; unlike the other setters this one does not raise Changed.
        /// </summary>
        public object VehicleUpgradeObject
        {
            get { return _vehicleUpgradeObject; }
            set
            {
                if (_vehicleUpgradeObject != value)
                {
                    _vehicleUpgradeObject = value;
                    if (VehicleUpgradeObjectChanged != null)
                    {
                        VehicleUpgradeObjectChanged(_vehicleUpgradeObject);
                    }
                }
            }
        }

        public event System.Action<VehicleUpgrade,int> NewCountChanged;

        /// <summary>
        /// These three are marked fsIgnore, so FullSerializer leaves them out and they must be
        /// filled again after loading; ChooseRandom in the category orders by Level.
        /// </summary>
        [fsIgnore]
        public VehicleParameters UpgradeParams { get; set; }

        [fsIgnore]
        public string ResourcePath { get; set; }

        [fsIgnore]
        public int Level { get; set; }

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

        /// <summary>
        /// Recomputed on every read: FillContext writes the current vehicle and category values
        /// into the parser context, then the global visual-upgrade expression is parsed and
        /// evaluated against it. Reading it requires the garage vehicle to have a category of this
        /// UpgradeType.
        /// </summary>
        public float CardSelectProbability
        {
            get
            {
                FillContext();
                return ExpressionParser.
                    ParseArithmetic(PlayerManager.Instance.Player.City.GlobalVariables.VisualUpgradeProbabilityExpression,
                        _parserContext).Evaluate();
            }
        }

        /// <summary>
        /// Looked up on each access by CarId and then UpgradeType; null when the vehicle has no
        /// category of that type.
        /// </summary>
        public VehicleUpgradeCategory UpgradeCategory
        {
            get
            {
                return
                    PlayerManager.Instance.Player.Garage.GetVehicleById(CarId).UpgrageCategories.FirstOrDefault(
                        u => u.UpgradeType == UpgradeType);
            }
        }

        public event Action<CommandResult> CanBuyChanged;

        public event EventHandler<Economy.MVPFramework.Events.SingleEventArgs<bool>> SelectionChanged;

        public event EventHandler<Economy.MVPFramework.Events.SingleEventArgs<bool>> EnabledChanged;

        public UpgradeType UpgradeType { get; set; }

        /// <summary>
        /// Raises EnabledChanged with the new value; a category listening to it switches off any
        /// other enabled upgrade, so setting true here can disable a sibling.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (value != _isEnabled)
                {
                    _isEnabled = value;
                    if (EnabledChanged != null)
                    {
                        EnabledChanged(this, new Economy.MVPFramework.Events.SingleEventArgs<bool>(_isEnabled));
                    }
                }
            }
        }

        /// <summary>
        /// One for an unlocked upgrade that has not been shown yet, otherwise zero; the category
        /// sums these.
        /// </summary>
        public virtual int GetNewCount()
        {
            return (IsLocked || IsShowed) ? 0 : 1;
        }

        [fsIgnore] protected ICommand BuyCommand;

        /// <summary>
        /// Leaves IsLocked false; the other constructor starts the upgrade locked.
        /// </summary>
        public VehicleUpgrade()
        {
            
        }

        public VehicleUpgrade(string carId, string upgradeId, UpgradeType upgradeType)
        {
            CarId = carId;
            UpgradeId = upgradeId;

            UpgradeType = upgradeType;

            IsLocked = true;
        }

        public bool IsLocked { get; set; }

        /// <summary>
        /// Returns false with no side effects when already unlocked. Otherwise NewCount is
        /// recomputed before Unlocked fires, so handlers read the new count: an unshown upgrade
        /// goes from 0 to 1.
        /// </summary>
        public virtual bool Unlock()
        {
            if (!IsLocked)
            {
                return false;
            }

            IsLocked = false;

            NewCount = GetNewCount();
            if (Unlocked != null)
            {
                Unlocked(this,EventArgs.Empty);
            }
            return true;
        }

        public event EventHandler Unlocked;

        #region Overrides of AbstractEntity

        /// <summary>
        /// NewCount is recomputed from whatever lock and shown state is present here, since
        /// IsLocked and _isShowed can be set without passing through Unlock or the IsShowed setter.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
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

            return true;
        }

        #endregion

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

        #region Implementation of IShowable

        public event Action<bool> IsShowedChanged;

        public bool _isShowed;

        /// <summary>
        /// NewCount is updated before IsShowedChanged and Changed fire, so listeners such as the
        /// category see the new count; marking an unlocked upgrade shown drops it from 1 to 0.
        /// </summary>
        public virtual bool IsShowed
        {
            get
            {
                return _isShowed;
            }
            set
            {
                if (_isShowed != value)
                {
                    _isShowed = value;
                    NewCount = GetNewCount();
                    if (IsShowedChanged != null)
                    {
                        IsShowedChanged(_isShowed);
                    }
                    Change();
                }
            }
        }

        #endregion

        /// <summary>
        /// Adds the constants the probability expression may reference, read from the category and
        /// its vehicle; the same context instance is refilled on every call.
        /// </summary>
        private void FillContext()
        {
            _parserContext.AddConstant("vehicle_is_locked", UpgradeCategory.Vehicle.IsLocked);
            _parserContext.AddConstant("vehicle_probability", UpgradeCategory.Vehicle.CardSelectProbability);
            _parserContext.AddConstant("vehicle_start_level", UpgradeCategory.Vehicle.VehicleStartLevel);
            _parserContext.AddConstant("vehicle_potential_level", UpgradeCategory.Vehicle.Upgradable.PotentialLevelIndex);
            _parserContext.AddConstant("category_upgrades_total", UpgradeCategory.Upgrades.Count);
            _parserContext.AddConstant("category_upgrades_remain", UpgradeCategory.Upgrades.Count(u => u.IsLocked));
            _parserContext.AddConstant("category_unlock_level", UpgradeCategory.UnlockLevel);
            _parserContext.AddConstant("is_skin", (UpgradeCategory.UpgradeType == UpgradeType.Skin));
            _parserContext.AddConstant("is_skin_color", UpgradeCategory.UnlockLevel);
        }

        #region Implementation of IConfigurable

        public virtual void ApplyConfig(Config.IConfig config)
        {
            config.Update(this);
        }

        #endregion

        /// <summary>
        /// Two upgrades are equal when both UpgradeId and CarId match; the object overload first
        /// requires the exact same runtime type.
        /// </summary>
        protected virtual bool Equals(VehicleUpgrade other)
        {
            return string.Equals(UpgradeId, other.UpgradeId) && string.Equals(CarId, other.CarId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((VehicleUpgrade) obj);
        }

        /// <summary>
        /// Hashes UpgradeId only, which stays consistent with Equals because equal upgrades share
        /// an UpgradeId; upgrades of different cars with the same id collide but remain unequal.
        /// </summary>
        public override int GetHashCode()
        {
            return (UpgradeId == null ? 0 : UpgradeId.GetHashCode());
        }

        private ParserContext _parserContext = new ParserContext();
    }
}
