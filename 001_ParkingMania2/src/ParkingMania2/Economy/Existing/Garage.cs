/*
 * Holds the player's list of vehicle sale records and the one marked as selected, and turns events
 * from those records into garage-level events and counters. Initialize subscribes the garage to
 * every record, initializes each record, computes the upgrade totals and creates three commands.
 * Uninitialize undoes the same steps and disposes the commands, so the commands exist only between
 * those two calls. SetSelectedVehicleInfo moves the selection handlers from the old record to the
 * new one and then raises VehicleInfoSelectionChanged; the commands use that event to move their
 * own subscriptions. Each command re-checks whether it can run when the selected vehicle's state
 * changes, and the garage relays each command's CanExecuteChanged through its own Can...Changed
 * event. ApplyConfig lets the config update the garage and then derives the garage-wide minimum
 * and maximum vehicle parameters.
 */
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using Vector3 = UnityEngine.Vector3;

namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class Garage : AbstractEntity, IGarage, ITimeDependent, IConfigurable, IChangable<System.EventArgs>
    {
        /// <summary>
        /// Command whose availability depends only on the selected vehicle; its Action is empty, so
        /// its value here is the status that InternalCanExecute reports.
        /// </summary>
        protected class StartFreerideCommand : AbstractCommand
        {
            private Garage _garage;

            public StartFreerideCommand(Garage garage)
            {
                _garage = garage;

                Action = () =>
                {
                };
            }

            /// <summary>
            /// Attaches to whichever record is selected at this moment.
            /// OnVehicleInfoSelectionChanged then keeps these per-vehicle subscriptions on the
            /// current selection.
            /// </summary>
            protected override void SubscribeEvents()
            {
                _garage.SelectedVehicleInfo.VehicleBrokenChange += VehicleOnVehicleBrokenChange;
                _garage.SelectedVehicleInfo.Changed += OnSelectedVehicleInfoChanged;
                _garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
                _garage.VehiclePurchased += OnVehiclePurchased;
                _garage.VehicleUnlocked += OnVehicleUnlocked;
            }

            /// <summary>
            /// Detaches from the record selected at this moment. This matches SubscribeEvents only
            /// because the selection-change handler has moved the subscriptions along with each
            /// selection change.
            /// </summary>
            protected override void UnsubscribeEvents()
            {
                _garage.SelectedVehicleInfo.VehicleBrokenChange -= VehicleOnVehicleBrokenChange;
                _garage.SelectedVehicleInfo.Changed -= OnSelectedVehicleInfoChanged;
                _garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
                _garage.VehiclePurchased -= OnVehiclePurchased;
                _garage.VehicleUnlocked -= OnVehicleUnlocked;
            }

            /// <summary>
            /// The checks run in a fixed order and the first one that fails sets the status. For
            /// example, a vehicle that is not purchased and is also broken reports
            /// VehicleNotPurchased, not VehicleIsBroken.
            /// </summary>
            protected override ICommandData InternalCanExecute()
            {
                if (!_garage.SelectedVehicleInfo.IsPurchased)
                {
                    return CommandData.GetData(CommandStatus.VehicleNotPurchased);
                }

                if (_garage.SelectedVehicleInfo.IsLocked)
                {
                    return CommandData.GetData(CommandStatus.VehicleIsLocked);
                }

                if (_garage.SelectedVehicleInfo.IsBroken)
                {
                    return CommandData.GetData(CommandStatus.VehicleIsBroken);
                }

                return CommandData.Ok;
            }

            /// <summary>
            /// Moves the Changed and broken handlers from the previously selected record to the
            /// newly selected one, then re-evaluates the command against the new vehicle.
            /// </summary>
            private void OnVehicleInfoSelectionChanged(VehicleSaleInfo vehicleSaleInfo,
                VehicleSaleInfo oldVehicleSaleInfo)
            {
                oldVehicleSaleInfo.Changed -= OnSelectedVehicleInfoChanged;
                oldVehicleSaleInfo.VehicleBrokenChange -= VehicleOnVehicleBrokenChange;
                vehicleSaleInfo.Changed += OnSelectedVehicleInfoChanged;
                vehicleSaleInfo.VehicleBrokenChange += VehicleOnVehicleBrokenChange;
                CheckCanExecute();
            }

            private void OnSelectedVehicleInfoChanged(object sender, System.EventArgs eventArgs)
            {
                CheckCanExecute();
            }

            private void VehicleOnVehicleBrokenChange(object sender, System.EventArgs eventArgs)
            {
                CheckCanExecute();
            }

            private void OnVehiclePurchased(VehicleSaleInfo vehicleWrapper)
            {
                CheckCanExecute();
            }

            private void OnVehicleUnlocked(VehicleSaleInfo vehicleWrapper)
            {
                CheckCanExecute();
            }

            /// <summary>
            /// base.Dispose runs before the garage reference is cleared, so anything it does still
            /// sees _garage.
            /// </summary>
            public override void Dispose()
            {
                base.Dispose();
                _garage = null;
            }
        }

        /// <summary>
        /// Delegates both the availability check and the action to the CommandResult that the
        /// selected vehicle's CanUpgrade returns.
        /// </summary>
        protected class UpgradeSelectedVehicleCommand : AbstractCommand
        {
            private Garage _garage;

            public UpgradeSelectedVehicleCommand(Garage garage)
            {
                _garage = garage;

                // Asks for a fresh CanUpgrade result each time the command runs, so the upgrade
                // acts on the vehicle selected at that moment.
                Action = () => { _garage.SelectedVehicleInfo.CanUpgrade().Execute(true); };
            }

            /// <summary>
            /// Listens to CanUpgradeChanged on the current selection and to selection changes,
            /// which move that subscription to the new vehicle.
            /// </summary>
            protected override void SubscribeEvents()
            {
                _garage.SelectedVehicleInfo.CanUpgradeChanged += OnSelectedVehicleCanUpgradeChanged;
                _garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            }

            protected override void UnsubscribeEvents()
            {
                _garage.SelectedVehicleInfo.CanUpgradeChanged -= OnSelectedVehicleCanUpgradeChanged;
                _garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            }

            /// <summary>
            /// The command is available exactly when the selected vehicle's own upgrade check says
            /// so.
            /// </summary>
            protected override ICommandData InternalCanExecute()
            {
                return _garage.SelectedVehicleInfo.CanUpgrade().CommandData;
            }

            /// <summary>
            /// Moves the CanUpgradeChanged subscription from the old selection to the new one and
            /// re-checks availability.
            /// </summary>
            private void OnVehicleInfoSelectionChanged(VehicleSaleInfo newVehicleSaleInfo,
                VehicleSaleInfo oldVehicleSaleInfo)
            {
                oldVehicleSaleInfo.CanUpgradeChanged -= OnSelectedVehicleCanUpgradeChanged;
                newVehicleSaleInfo.CanUpgradeChanged += OnSelectedVehicleCanUpgradeChanged;
                CheckCanExecute();
            }

            private void OnSelectedVehicleCanUpgradeChanged(CommandResult commandResult)
            {
                CheckCanExecute();
            }

            public override void Dispose()
            {
                base.Dispose();
                _garage = null;
            }
        }

        /// <summary>
        /// Works like the upgrade command, but goes through the selected vehicle's CanRepair result
        /// and its CanRepairChanged event.
        /// </summary>
        protected class RepairSelectedVehicleCommand : AbstractCommand
        {
            private Garage _garage;

            public RepairSelectedVehicleCommand(Garage garage)
            {
                _garage = garage;

                // Calls CanRepair again when the command runs, so the repair acts on the vehicle
                // that is selected at that moment.
                Action = () => { _garage.SelectedVehicleInfo.CanRepair().Execute(true); };
            }

            protected override void SubscribeEvents()
            {
                _garage.SelectedVehicleInfo.CanRepairChanged += OnSelectedVehicleCanRepairChanged;
                _garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            }

            protected override void UnsubscribeEvents()
            {
                _garage.SelectedVehicleInfo.CanRepairChanged -= OnSelectedVehicleCanRepairChanged;
                _garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            }

            protected override ICommandData InternalCanExecute()
            {
                return _garage.SelectedVehicleInfo.CanRepair().CommandData;
            }

            /// <summary>
            /// Moves the CanRepairChanged subscription from the old selection to the new one, then
            /// re-checks.
            /// </summary>
            private void OnVehicleInfoSelectionChanged(VehicleSaleInfo vehicleSaleInfo,
                VehicleSaleInfo oldVehicleSaleInfo)
            {
                oldVehicleSaleInfo.CanRepairChanged -= OnSelectedVehicleCanRepairChanged;
                vehicleSaleInfo.CanRepairChanged += OnSelectedVehicleCanRepairChanged;
                CheckCanExecute();
            }

            private void OnSelectedVehicleCanRepairChanged(CommandResult commandResult)
            {
                CheckCanExecute();
            }

            public override void Dispose()
            {
                base.Dispose();
                _garage = null;
            }
        }

        /// <summary>
        /// Listener lists behind the three total-upgrade events. They are readonly and created with
        /// the instance, so adding a listener before Initialize is allowed.
        /// </summary>
        private readonly CustomEvent<int> _totalAnyComponentUpgradedChanged = new CustomEvent<int>();
        private readonly CustomEvent<int> _totalLightweightComponentUpgradedChanged = new CustomEvent<int>();
        private readonly CustomEvent<int> _totalPickupComponentUpgradedChanged = new CustomEvent<int>();

        /// <summary>
        /// Cached sums of TotalComponentUpgraded over the vehicles in each kind.
        /// UpdateComponentCount rewrites them.
        /// </summary>
        private int _totalAnyComponentUpgraded;
        private int _totalLightweightComponentUpgraded;
        private int _totalPickupComponentUpgraded;

        /// <summary>
        /// The commands are excluded from serialization. CreateCommands builds them during
        /// Initialize and DeleteCommands disposes them during Uninitialize.
        /// </summary>
        [fsIgnore]
        protected ICommand StartFreerideCmd;

        [fsIgnore]
        protected ICommand UpgradeSelectedVehicleCmd;

        [fsIgnore]
        protected ICommand RepairSelectedVehicleCmd;

        public Garage()
        {
            VehiclesSaleInfos = new List<VehicleSaleInfo>();
        }

        public Garage(List<VehicleSaleInfo> vehiclesSaleInfos, Player player)
        {
            VehiclesSaleInfos = vehiclesSaleInfos;
        }

        /// <summary>
        /// The selected record must be one of these entries and must not be null by the time
        /// Initialize runs.
        /// </summary>
        public List<VehicleSaleInfo> VehiclesSaleInfos { get; set; }
        public VehicleSaleInfo SelectedVehicleInfo { get; set; }

        /// <summary>
        /// Per-parameter extremes across every vehicle, filled in by
        /// CalculateAndSetMaxVehiclesParameters. They are not serialized, so they stay unset until
        /// ApplyConfig runs.
        /// </summary>
        [fsIgnore]
        public VehicleParameters MaxGarageVehicleParams { get; protected set; }

        [fsIgnore]
        public VehicleParameters MinGarageVehicleParams { get; protected set; }

        public event System.Action<int> TotalAnyComponentUpgradedChanged
        {
            add { _totalAnyComponentUpgradedChanged.AddListner(value); }
            remove { _totalAnyComponentUpgradedChanged.RemoveListner(value); }
        }

        /// <summary>
        /// The setter raises the changed event only when the value actually differs. Writing the
        /// same total twice notifies listeners once.
        /// </summary>
        public int TotalAnyComponentUpgraded
        {
            get { return _totalAnyComponentUpgraded; }
            set
            {
                // Same guard as the other two totals, so recomputing an unchanged sum stays
                // silent.
                if (_totalAnyComponentUpgraded != value)
                {
                    _totalAnyComponentUpgraded = value;
                    _totalAnyComponentUpgradedChanged.Invoke(_totalAnyComponentUpgraded);
                }
            }
        }

        public event System.Action<int> TotalLightweightComponentUpgradedChanged
        {
            add { _totalLightweightComponentUpgradedChanged.AddListner(value); }
            remove { _totalLightweightComponentUpgradedChanged.RemoveListner(value); }
        }

        public int TotalLightweightComponentUpgraded
        {
            get { return _totalLightweightComponentUpgraded; }
            set
            {
                if (_totalLightweightComponentUpgraded != value)
                {
                    _totalLightweightComponentUpgraded = value;
                    _totalLightweightComponentUpgradedChanged.Invoke(_totalLightweightComponentUpgraded);
                }
            }
        }

        public event System.Action<int> TotalPickupComponentUpgradedChanged
        {
            add { _totalPickupComponentUpgradedChanged.AddListner(value); }
            remove { _totalPickupComponentUpgradedChanged.RemoveListner(value); }
        }

        public int TotalPickupComponentUpgraded
        {
            get { return _totalPickupComponentUpgraded; }
            set
            {
                if (_totalPickupComponentUpgraded != value)
                {
                    _totalPickupComponentUpgraded = value;
                    _totalPickupComponentUpgradedChanged.Invoke(_totalPickupComponentUpgraded);
                }
            }
        }

        /// <summary>
        /// Raised with the moving record, its target position and angle, relayed from every
        /// record's BeforePositionChanged.
        /// </summary>
        public event System.Action<VehicleSaleInfo, Geometry.Primitives.Vector3g, float
        > VehicleBeforePositionChanged;

        public event System.Action<VehicleSaleInfo> VehiclePurchased;

        private readonly CustomEvent<VehicleSaleInfo> _vehicleUnlocked = new CustomEvent<VehicleSaleInfo>();

        public event System.Action<VehicleSaleInfo> VehicleUnlocked
        {
            add { _vehicleUnlocked.AddListner(value); }
            remove { _vehicleUnlocked.RemoveListner(value); }
        }

        /// <summary>
        /// Listeners receive the new selection first and the old one second. The commands depend on
        /// that order to move their subscriptions.
        /// </summary>
        private readonly CustomEvent<VehicleSaleInfo, VehicleSaleInfo> _vehicleInfoSelectionChanged =
            new CustomEvent<VehicleSaleInfo, VehicleSaleInfo>();

        public event System.Action<VehicleSaleInfo, VehicleSaleInfo> VehicleInfoSelectionChanged
        {
            add { _vehicleInfoSelectionChanged.AddListner(value); }
            remove { _vehicleInfoSelectionChanged.RemoveListner(value); }
        }

        /// <summary>
        /// Private raiser that SetSelectedVehicleInfo calls once the new selection is fully wired.
        /// </summary>
        private void OnVehicleInfoSelectionChanged(VehicleSaleInfo newVehicle, VehicleSaleInfo oldVehicle)
        {
            _vehicleInfoSelectionChanged.Invoke(newVehicle, oldVehicle);
        }

        private readonly CustomEvent<VehicleSaleInfo, System.EventArgs> _selectedVehicleChanged =
            new CustomEvent<VehicleSaleInfo, System.EventArgs>();

        public event System.Action<VehicleSaleInfo, System.EventArgs> SelectedVehicleChanged
        {
            add { _selectedVehicleChanged.AddListner(value); }
            remove { _selectedVehicleChanged.RemoveListner(value); }
        }

        private readonly CustomEvent<VehicleSaleInfo, System.EventArgs> _selectedVehicleParamsChanged =
            new CustomEvent<VehicleSaleInfo, System.EventArgs>();

        public event System.Action<VehicleSaleInfo, System.EventArgs> SelectedVehicleParamsChanged
        {
            add { _selectedVehicleParamsChanged.AddListner(value); }
            remove { _selectedVehicleParamsChanged.RemoveListner(value); }
        }

        private readonly CustomEvent<VehicleSaleInfo, System.EventArgs> _selectedVehicleIsBrokenChanged =
            new CustomEvent<VehicleSaleInfo, System.EventArgs>();

        public event System.Action<VehicleSaleInfo, System.EventArgs> SelectedVehicleIsBrokenChanged
        {
            add { _selectedVehicleIsBrokenChanged.AddListner(value); }
            remove { _selectedVehicleIsBrokenChanged.RemoveListner(value); }
        }

        /// <summary>
        /// Relays the commands' CanExecuteChanged. The upgrade command's changes come through
        /// CanBuySelectedVehicleChanged.
        /// </summary>
        public event System.Action<CommandResult> CanStartFreerideChanged;
        public event System.Action<CommandResult> CanBuySelectedVehicleChanged;
        public event System.Action<CommandResult> CanRepairSelectedVehicleChanged;

        /// <summary>
        /// These three queries use the command fields, so they work only between Initialize and
        /// Uninitialize.
        /// </summary>
        public CommandResult CanUpgradeSelectedVehicle()
        {
            return UpgradeSelectedVehicleCmd.CanExecute();
        }

        public CommandResult CanRepairSelectedVehicle()
        {
            return RepairSelectedVehicleCmd.CanExecute();
        }

        public CommandResult CanStartFreeride()
        {
            return StartFreerideCmd.CanExecute();
        }

        /// <summary>
        /// Counts the non-selected vehicles that have something new. For example, if the selected
        /// car has NewCount 2 and two others have 0 and 1, the result is 1. With withMissions, a
        /// vehicle's mission count is added before the greater-than-zero test.
        /// </summary>
        public ulong GetNewCarsCount(bool withMissions = false)
        {
            // Counts vehicles, not the size of their NewCount values, so a vehicle with NewCount 5
            // still adds only one.
            var count = (ulong) VehiclesSaleInfos.Where(x => x != SelectedVehicleInfo)
                .Count(x => x.NewCount + (withMissions ? x.VehicleOrientiedMissionCount() : 0) > 0);
            return count;
        }

        /// <summary>
        /// With no argument, the currently selected vehicle is used. The same rule applies to the
        /// two methods that follow.
        /// </summary>
        public ulong GetNewUpgradeCount(VehicleSaleInfo vehicleSaleInfo = null)
        {
            if (vehicleSaleInfo == null)
            {
                return (ulong) SelectedVehicleInfo.Components.Sum(x => x.NewCount);
            }

            return (ulong) vehicleSaleInfo.Components.Sum(x => x.NewCount);
        }

        public ulong GetPossibleUpgradeCount(VehicleSaleInfo vehicleSaleInfo = null)
        {
            if (vehicleSaleInfo == null)
            {
                return (ulong) SelectedVehicleInfo.Components.Sum(x => x.GetPossibleUpgradeCount());
            }

            return (ulong) vehicleSaleInfo.Components.Sum(x => x.GetPossibleUpgradeCount());
        }

        /// <summary>
        /// Sums NewCount over the vehicle's upgrade categories, rather than over its components as
        /// the two methods above do.
        /// </summary>
        public ulong GetNewCustomizeCount(VehicleSaleInfo vehicleSaleInfo = null)
        {
            if (vehicleSaleInfo == null)
            {
                return (ulong) SelectedVehicleInfo.UpgrageCategories.Sum(category => category.NewCount);
            }

            return (ulong) vehicleSaleInfo.UpgrageCategories.Sum(category => category.NewCount);
        }

        /// <summary>
        /// Adds the selected vehicle's own NewCount to the number of other vehicles that have
        /// something new. Missions are not included, because GetNewCarsCount is called with its
        /// default.
        /// </summary>
        public ulong GetGarageNotificationCount()
        {
            return (ulong) SelectedVehicleInfo.NewCount + GetNewCarsCount();
        }

        /// <summary>
        /// Clears IsLocked on every upgrade in every category of the given type, across all
        /// vehicles.
        /// </summary>
        public void UnlockVehicleUpgrade(UpgradeType upgradeType)
        {
            // Walks the vehicle list of the player's garage reached through
            // PlayerManager.Instance, not the VehiclesSaleInfos of this instance.
            foreach (var vehicleSaleInfo in PlayerManager.Instance.Player.Garage.VehiclesSaleInfos)
            {
                foreach (var upgradeCategory in vehicleSaleInfo.UpgrageCategories.Where(c => c.UpgradeType == upgradeType))
                {
                    foreach (var upgrade in upgradeCategory.Upgrades)
                    {
                        upgrade.IsLocked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Changes which record is selected, keeping the selection handlers and the IsSelected
        /// flags on the current record only.
        /// </summary>
        public void SetSelectedVehicleInfo(VehicleSaleInfo vehicleInfo)
        {
            // The argument must not be null.
            if (vehicleInfo == null)
            {
                throw new System.NullReferenceException("Garage:SetSelectedVehicleInfo argument can not be null");
            }

            // A current selection must already exist, so this method cannot set the first
            // selection. That first selection has to come through the SelectedVehicleInfo
            // property, for example from loaded data.
            if (SelectedVehicleInfo == null)
            {
                throw new System.NullReferenceException("Garage:SelectedVehicleInfo can not be null");
            }

            // Selecting an equal record changes nothing and raises no event.
            if (!vehicleInfo.Equals(SelectedVehicleInfo))
            {
                var oldVehicleInfo = SelectedVehicleInfo;
                // Leaving a vehicle clears its IsNew flag, and selecting one clears it as well
                // further down.
                oldVehicleInfo.IsNew = false;

                // Handlers come off the old record before the property is reassigned, because
                // these lines reach that record through SelectedVehicleInfo.
                SelectedVehicleInfo.Changed -= SelectedVehicleInfoOnChanged;
                SelectedVehicleInfo.ParamsChanged -= SelectedVehicleInfoParamsOnChanged;
                SelectedVehicleInfo.VehicleBrokenChange -= SelectedVehicleInfoIsBrokenOnChanged;

                // The property is reassigned before the flags and handlers are updated, so the
                // lines below act on the new record.
                SelectedVehicleInfo = vehicleInfo;
                oldVehicleInfo.IsSelected = false;
                SelectedVehicleInfo.IsSelected = true;

                SelectedVehicleInfo.Changed += SelectedVehicleInfoOnChanged;
                SelectedVehicleInfo.ParamsChanged += SelectedVehicleInfoParamsOnChanged;
                SelectedVehicleInfo.VehicleBrokenChange += SelectedVehicleInfoIsBrokenOnChanged;
                SelectedVehicleInfo.IsNew = false;

                // Raised last, so listeners see SelectedVehicleInfo already pointing at the new
                // record while they still receive the old one as an argument.
                OnVehicleInfoSelectionChanged(vehicleInfo, oldVehicleInfo);
            }
        }

        /// <summary>
        /// Matches ids ignoring case under the invariant culture and returns null when nothing
        /// matches. vehicleId must not be null, because Equals is called on it.
        /// </summary>
        public VehicleSaleInfo GetVehicleById(string vehicleId)
        {
            return VehiclesSaleInfos.FirstOrDefault(v => vehicleId.Equals(v.Id, System.StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// A vehicle counts as owned only if it exists, is purchased and is not locked. A null or
        /// empty id returns false before any lookup.
        /// </summary>
        public bool HasVehicle(string vehicleId)
        {
            if (string.IsNullOrEmpty(vehicleId))
            {
                return false;
            }

            var vehicleInfo = GetVehicleById(vehicleId);
            return vehicleInfo != null && vehicleInfo.IsPurchased && !vehicleInfo.IsLocked;
        }

        /// <summary>
        /// Takes each field's maximum and minimum separately across all vehicles, so the resulting
        /// sets can combine fields from different vehicles.
        /// </summary>
        protected void CalculateAndSetMaxVehiclesParameters()
        {
            var maxVehicleParams = new VehicleParameters();
            // For example, if one car has the highest EnginePower and another has the highest
            // MaxSpeed, the maximum set takes one field from each.
            maxVehicleParams.BreakingForce = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.BreakingForce);
            maxVehicleParams.EnginePower = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.EnginePower);
            maxVehicleParams.GasolinePerKilometer =
                VehiclesSaleInfos.Max(info => info.MaxVehicleParams.GasolinePerKilometer);
            maxVehicleParams.Mass = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.Mass);
            maxVehicleParams.MaxSpeed = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.MaxSpeed);
            maxVehicleParams.MaxSteerAngle = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.MaxSteerAngle);
            maxVehicleParams.WheelSpringDamper = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.WheelSpringDamper);
            maxVehicleParams.WheelSpringDistance =
                VehiclesSaleInfos.Max(info => info.MaxVehicleParams.WheelSpringDistance);
            maxVehicleParams.WheelSpringForce = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.WheelSpringForce);
            maxVehicleParams.HumanCapacity = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.HumanCapacity);
            maxVehicleParams.Capacity = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.Capacity);
            maxVehicleParams.Luxury = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.Luxury);
            maxVehicleParams.Efficiency = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.Efficiency);
            maxVehicleParams.Accelerate = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.Accelerate);
            maxVehicleParams.Durability = VehiclesSaleInfos.Max(info => info.MaxVehicleParams.Durability);
            MaxGarageVehicleParams = maxVehicleParams;

            var minVehicleParams = new VehicleParameters();
            minVehicleParams.BreakingForce = VehiclesSaleInfos.Min(info => info.MinVehicleParams.BreakingForce);
            minVehicleParams.EnginePower = VehiclesSaleInfos.Min(info => info.MinVehicleParams.EnginePower);
            minVehicleParams.GasolinePerKilometer =
                VehiclesSaleInfos.Min(info => info.MinVehicleParams.GasolinePerKilometer);
            minVehicleParams.Mass = VehiclesSaleInfos.Min(info => info.MinVehicleParams.Mass);
            minVehicleParams.MaxSpeed = VehiclesSaleInfos.Min(info => info.MinVehicleParams.MaxSpeed);
            minVehicleParams.MaxSteerAngle = VehiclesSaleInfos.Min(info => info.MinVehicleParams.MaxSteerAngle);
            minVehicleParams.WheelSpringDamper = VehiclesSaleInfos.Min(info => info.MinVehicleParams.WheelSpringDamper);
            minVehicleParams.WheelSpringDistance =
                VehiclesSaleInfos.Min(info => info.MinVehicleParams.WheelSpringDistance);
            minVehicleParams.WheelSpringForce = VehiclesSaleInfos.Min(info => info.MinVehicleParams.WheelSpringForce);
            minVehicleParams.HumanCapacity = VehiclesSaleInfos.Min(info => info.MinVehicleParams.HumanCapacity);
            minVehicleParams.Capacity = VehiclesSaleInfos.Min(info => info.MinVehicleParams.Capacity);
            minVehicleParams.Luxury = VehiclesSaleInfos.Min(info => info.MinVehicleParams.Luxury);
            minVehicleParams.Efficiency = VehiclesSaleInfos.Min(info => info.MinVehicleParams.Efficiency);
            minVehicleParams.Accelerate = VehiclesSaleInfos.Min(info => info.MinVehicleParams.Accelerate);
            minVehicleParams.Durability = VehiclesSaleInfos.Min(info => info.MinVehicleParams.Durability);
            MinGarageVehicleParams = minVehicleParams;

            // Writes into the static VehicleParameters tables shared by all instances, so luxury
            // values are offset and scaled from the garage minimum. With a minimum luxury of 20,
            // the offset becomes 20 and the scale 100 / 20 = 5.
            VehicleParameters.OffsetVehicleParams[VehicleParameterType.Luxury] = MinGarageVehicleParams.Luxury;
            VehicleParameters.ScaleVehicleParams[VehicleParameterType.Luxury] =
                100f / MinGarageVehicleParams.Luxury;
        }

        /// <summary>
        /// Recomputes only the totals whose flag appears in vehicleKind, summing over every vehicle
        /// that carries that flag.
        /// </summary>
        private void UpdateComponentCount(VehicleKind vehicleKind)
        {
            if ((vehicleKind & VehicleKind.LightWeight) != 0)
            {
                TotalLightweightComponentUpgraded = VehiclesSaleInfos.Where(v => (v.VehicleKind & VehicleKind.LightWeight) != 0).Sum(v => v.TotalComponentUpgraded);
            }

            if ((vehicleKind & VehicleKind.Pickup) != 0)
            {
                TotalPickupComponentUpgraded = VehiclesSaleInfos.Where(v => (v.VehicleKind & VehicleKind.Pickup) != 0).Sum(v => v.TotalComponentUpgraded);
            }

            // Always recomputed from the two cached totals, including one that was not refreshed
            // on this call. A vehicle carrying both flags counts toward both totals.
            TotalAnyComponentUpgraded = TotalLightweightComponentUpgraded + TotalPickupComponentUpgraded;
        }

        /// <summary>
        /// The garage registers itself before its records. Unregister reverses this order.
        /// </summary>
        public override void Register(IEntityContainer container)
        {
            base.Register(container);
            foreach (var infoWrapper in VehiclesSaleInfos)
            {
                infoWrapper.Register(container);
            }
        }

        /// <summary>
        /// The records are unregistered before the base, the reverse of Register.
        /// </summary>
        public override void Unregister(IEntityContainer container)
        {
            foreach (var infoWrapper in VehiclesSaleInfos)
            {
                infoWrapper.Unregister(container);
            }

            base.Unregister(container);
        }

        /// <summary>
        /// Returns false without doing anything if the base refuses to initialize.
        /// SelectedVehicleInfo must be set before this is called.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            // Marks the current selection, so the IsSelected test below attaches the selection
            // handlers to it.
            SelectedVehicleInfo.IsSelected = true;

            foreach (var infoWrapper in VehiclesSaleInfos)
            {
                // Every record whose IsSelected flag is true gets the selection handlers, not only
                // the one in SelectedVehicleInfo.
                if (infoWrapper.IsSelected)
                {
                    infoWrapper.Changed += SelectedVehicleInfoOnChanged;
                    infoWrapper.ParamsChanged += SelectedVehicleInfoParamsOnChanged;
                    infoWrapper.VehicleBrokenChange += SelectedVehicleInfoIsBrokenOnChanged;
                }

                // The remaining handlers go on every record, not only the selected one.
                infoWrapper.BeforePositionChanged += VehicleSaleInfoOnBeforePositionChanged;
                infoWrapper.Purchased += OnVehiclePurchased;
                infoWrapper.Unlocked += OnVehicleUnlocked;
                infoWrapper.TotalComponentUpgradedChanged += OnVehicleSaleInfoTotalComponentUpgradedChanged;

                // Each record is initialized after the garage subscribes to it, so events the
                // record raises while initializing still reach the garage.
                infoWrapper.Initialize();
            }

            // Fills all three totals once, since no per-vehicle change event has arrived yet.
            UpdateComponentCount(VehicleKind.Universal);

            // The commands are created last, so they subscribe to records that are already
            // initialized.
            CreateCommands();

            return true;
        }

        /// <summary>
        /// Mirrors Initialize. It detaches the same handlers, uninitializes each record and then
        /// disposes the commands.
        /// </summary>
        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
            {
                return false;
            }

            foreach (var infoWrapper in VehiclesSaleInfos)
            {
                if (infoWrapper.IsSelected)
                {
                    infoWrapper.Changed -= SelectedVehicleInfoOnChanged;
                    infoWrapper.ParamsChanged -= SelectedVehicleInfoParamsOnChanged;
                    infoWrapper.VehicleBrokenChange -= SelectedVehicleInfoIsBrokenOnChanged;
                }

                infoWrapper.BeforePositionChanged -= VehicleSaleInfoOnBeforePositionChanged;
                infoWrapper.Purchased -= OnVehiclePurchased;
                infoWrapper.Unlocked -= OnVehicleUnlocked;
                infoWrapper.TotalComponentUpgradedChanged -= OnVehicleSaleInfoTotalComponentUpgradedChanged;

                infoWrapper.Uninitialize();
            }

            DeleteCommands();

            return true;
        }

        /// <summary>
        /// The three forwarders pass the sender through an as cast, so a sender that is not a
        /// VehicleSaleInfo reaches listeners as null.
        /// </summary>
        private void SelectedVehicleInfoOnChanged(object sender, System.EventArgs eventArgs)
        {
            _selectedVehicleChanged.Invoke(sender as VehicleSaleInfo, eventArgs);
        }

        private void SelectedVehicleInfoParamsOnChanged(object sender, System.EventArgs eventArgs)
        {
            _selectedVehicleParamsChanged.Invoke(sender as VehicleSaleInfo, eventArgs);
        }

        private void SelectedVehicleInfoIsBrokenOnChanged(object sender, System.EventArgs eventArgs)
        {
            _selectedVehicleIsBrokenChanged.Invoke(sender as VehicleSaleInfo, eventArgs);
        }

        /// <summary>
        /// Uses a direct cast, so a sender that is not a VehicleSaleInfo throws an
        /// InvalidCastException here instead of becoming null.
        /// </summary>
        private void VehicleSaleInfoOnBeforePositionChanged(IWorldObject worldObject, Vector3g vector3G, float angle)
        {
            if (VehicleBeforePositionChanged != null)
            {
                VehicleBeforePositionChanged((VehicleSaleInfo) worldObject, vector3G, angle);
            }
        }

        /// <summary>
        /// Relays a purchase only when the sender is a VehicleSaleInfo and someone is listening.
        /// </summary>
        private void OnVehiclePurchased(object sender, System.EventArgs e)
        {
            var vehicleWrapper = sender as VehicleSaleInfo;
            if (vehicleWrapper != null && VehiclePurchased != null)
            {
                VehiclePurchased(vehicleWrapper);
            }
        }

        /// <summary>
        /// Drops the event when the sender is not a VehicleSaleInfo.
        /// </summary>
        private void OnVehicleUnlocked(object sender, System.EventArgs e)
        {
            var vehicleWrapper = sender as VehicleSaleInfo;
            if (vehicleWrapper != null)
            {
                _vehicleUnlocked.Invoke(vehicleWrapper);
            }
        }

        /// <summary>
        /// Only the totals for the changed vehicle's kind are recomputed, and the Any total follows
        /// from them.
        /// </summary>
        private void OnVehicleSaleInfoTotalComponentUpgradedChanged(VehicleSaleInfo vehicle, int upgraded)
        {
            UpdateComponentCount(vehicle.VehicleKind);
        }

        /// <summary>
        /// Passes the time step to every record in list order.
        /// </summary>
        public void UpdateTime(float deltaTime)
        {
            foreach (var infoWrapper in VehiclesSaleInfos)
            {
                infoWrapper.UpdateTime(deltaTime);
            }
        }

        /// <summary>
        /// The config writes its values first, so the minimum and maximum parameters are computed
        /// from the updated vehicles.
        /// </summary>
        public void ApplyConfig(IConfig config)
        {
            config.Update(this);
            CalculateAndSetMaxVehiclesParameters();
        }

        /// <summary>
        /// Each command subscribes to the garage when it is constructed. The garage then relays
        /// each command's CanExecuteChanged.
        /// </summary>
        protected void CreateCommands()
        {
            StartFreerideCmd = new StartFreerideCommand(this);
            UpgradeSelectedVehicleCmd = new UpgradeSelectedVehicleCommand(this);
            RepairSelectedVehicleCmd = new RepairSelectedVehicleCommand(this);

            StartFreerideCmd.CanExecuteChanged += StartFreerideCmdOnCanExecuteChanged;
            UpgradeSelectedVehicleCmd.CanExecuteChanged += UpgradeSelectedVehicleCmdOnCanExecuteChanged;
            RepairSelectedVehicleCmd.CanExecuteChanged += RepairSelectedVehicleCmdOnCanExecuteChanged;
        }

        private void StartFreerideCmdOnCanExecuteChanged(CommandResult commandResult)
        {
            if (CanStartFreerideChanged != null)
            {
                CanStartFreerideChanged(commandResult);
            }
        }

        /// <summary>
        /// The upgrade command's availability is relayed through CanBuySelectedVehicleChanged.
        /// </summary>
        private void UpgradeSelectedVehicleCmdOnCanExecuteChanged(CommandResult commandResult)
        {
            if (CanBuySelectedVehicleChanged != null)
            {
                CanBuySelectedVehicleChanged(commandResult);
            }
        }

        private void RepairSelectedVehicleCmdOnCanExecuteChanged(CommandResult commandResult)
        {
            if (CanRepairSelectedVehicleChanged != null)
            {
                CanRepairSelectedVehicleChanged(commandResult);
            }
        }

        /// <summary>
        /// Unhooks the relays before disposing, so a dispose that re-checks availability raises no
        /// garage event. The fields are left pointing at the disposed commands.
        /// </summary>
        protected void DeleteCommands()
        {
            StartFreerideCmd.CanExecuteChanged -= StartFreerideCmdOnCanExecuteChanged;
            UpgradeSelectedVehicleCmd.CanExecuteChanged -= UpgradeSelectedVehicleCmdOnCanExecuteChanged;
            RepairSelectedVehicleCmd.CanExecuteChanged -= RepairSelectedVehicleCmdOnCanExecuteChanged;

            StartFreerideCmd.Dispose();
            UpgradeSelectedVehicleCmd.Dispose();
            RepairSelectedVehicleCmd.Dispose();
        }

        /// <summary>
        /// A plain delegate field behind Changed, unlike the CustomEvent-backed events above.
        /// </summary>
        private System.EventHandler<System.EventArgs> _changed;

        public event System.EventHandler<System.EventArgs> Changed
        {
            add { _changed += value; }
            remove { _changed -= value; }
        }

        /// <summary>
        /// Raises Changed with this garage as the sender and EventArgs.Empty as the arguments.
        /// </summary>
        public void Change()
        {
            Change(System.EventArgs.Empty);
        }

        public void Change(System.EventArgs args)
        {
            if (_changed != null)
                _changed(this, args);
        }
    }
}
