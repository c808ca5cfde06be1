/*
 * Models one vehicle in the game economy: its locked and purchased state, card-driven level
 * upgrades, child components and upgrade categories, a health fraction that decays with damage and
 * refills over time, a cargo inventory limited by the vehicle's capacities, and its position in
 * the world. The instance is set up in a fixed order: the full constructor, then Register, then
 * Initialize, which initializes children, subscribes to their events and creates the three
 * commands; Uninitialize undoes this and leaves the commands null. Level, component and config
 * changes feed CalculateVehicleParams, whose VehicleParams setter raises change events and
 * refreshes the restore rate. Cost, restore time and card probability come from configured
 * expressions, evaluated against constants that FillContext refreshes from the current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Store;
using ParkingMania2.Events;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.Algorithms;

namespace ParkingMania2.Economy.Existing
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	[fsObject]
	public class VehicleSaleInfo : AbstractEntity, ILockable, IPurchasable, IItemQuantityHolder, IShowable, IItemStorage, ITimeDependent, IChangable<EventArgs>, IWorldObject, IConfigurable, IEntity
	{
		/// <summary>
		/// Raised with the new value, and only when IsNew actually changes.
		/// </summary>
		public event Action<bool> IsNewChanged;

		public bool IsNew
		{
			get
			{
				return this._isNew;
			}
			set
			{
				if (this._isNew != value)
				{
					this._isNew = value;
					if (this.IsNewChanged != null)
					{
						this.IsNewChanged(value);
					}
				}
			}
		}

		/// <summary>
		/// Filled from configuration data, like the other [ConfigData] members.
		/// </summary>
		[ConfigData]
		public CarInfo CarInfo { get; set; }

		public bool IsLocked { get; set; }

		public bool IsPurchased { get; set; }

		/// <summary>
		/// Missions that are currently using this vehicle. The list is not serialized. Its count
		/// feeds IsAnyActiveMission, which pauses health restoration in UpdateTime while the
		/// vehicle is also selected.
		/// </summary>
		[fsIgnore]
		public List<IMission> ActiveMissions { get; private set; }

		/// <summary>
		/// Arithmetic expression that RepairGemsCost evaluates against the constants set in
		/// FillContext.
		/// </summary>
		[ConfigData]
		public string RepairGemsExpression { get; set; }

		[ConfigData]
		public string ProbabilityExpression { get; set; }

		/// <summary>
		/// Refills the parser context on every read, so the cost follows the current restore time,
		/// luxury and level. The float result is truncated by the cast, so 12.9 becomes 12
		/// crystals.
		/// </summary>
		public long RepairGemsCost
		{
			get
			{
				this.FillContext();
				return (long)ExpressionParser.ParseArithmetic(this.RepairGemsExpression, this._parserContext).Evaluate();
			}
		}

		/// <summary>
		/// Seconds for a full restore, evaluated from HealthRestoreTimeExpression. Initialize and
		/// the VehicleParams setter turn it into HealthRestorePerSecond.
		/// </summary>
		public float HealthRestoreTime
		{
			get
			{
				this.FillContext();
				return ExpressionParser.ParseArithmetic(this.HealthRestoreTimeExpression, this._parserContext).Evaluate();
			}
		}

		/// <summary>
		/// Evaluated on each read from ProbabilityExpression with the current context constants.
		/// </summary>
		public float CardSelectProbability
		{
			get
			{
				this.FillContext();
				return ExpressionParser.ParseArithmetic(this.ProbabilityExpression, this._parserContext).Evaluate();
			}
		}

		/// <summary>
		/// Raised with this vehicle and the new value, only when NewCount actually changes.
		/// </summary>
		public event Action<VehicleSaleInfo, int> NewCountChanged;

		/// <summary>
		/// Cached total of "new" markers. Event handlers across the class recompute it through
		/// GetNewCount, so listeners hear only real changes.
		/// </summary>
		public int NewCount
		{
			get
			{
				return this._newCount;
			}
			set
			{
				if (this._newCount != value)
				{
					this._newCount = value;
					if (this.NewCountChanged != null)
					{
						this.NewCountChanged(this, this._newCount);
					}
				}
			}
		}

		public event Action<VehicleSaleInfo, int> TotalComponentUpgradedChanged;

		/// <summary>
		/// Cached sum of component levels from GetComponentUpgradedCount. It is refreshed in
		/// Initialize and whenever a component's level changes.
		/// </summary>
		public int TotalComponentUpgraded
		{
			get
			{
				return this._totalComponentUpgraded;
			}
			set
			{
				if (this._totalComponentUpgraded != value)
				{
					this._totalComponentUpgraded = value;
					if (this.TotalComponentUpgradedChanged != null)
					{
						this.TotalComponentUpgradedChanged(this, this._totalComponentUpgraded);
					}
				}
			}
		}

		[ConfigData]
		public VehicleKind VehicleKind { get; set; }

		/// <summary>
		/// Creates the child lists and the card purchase. AfterPurchase runs after a card purchase
		/// of this vehicle: it selects the vehicle, then picks a mission pack that requires it and
		/// a mission from that pack, and announces both.
		/// </summary>
		public VehicleSaleInfo()
		{
			this.ActiveMissions = new List<IMission>();
			this.Components = new List<VehicleComponent>();
			this.CardPurchase = new CardPurchase(new VehicleCard(this));
			this.CardPurchase.AfterPurchase = delegate()
			{
				// The vehicle is selected before the pack and mission are chosen, so listeners see
				// the vehicle first.
				GameEventSystem.Instance.AddEvent(new SelectVehicleControlEvent(this));
				Player player = PlayerManager.Instance.Player;
				IMissionPack missionPack = player.City.GetSelectedMissionPack();
				// The currently selected pack is kept only if it requires this vehicle's Id.
				// Otherwise the first pack that requires it is taken, and this can be null.
				if (missionPack == null || !string.Equals(this.Id, missionPack.GetRequiredVehicleId()))
				{
					missionPack = (from p in player.City.GetMissionPacks()
						where string.Equals(this.Id, p.GetRequiredVehicleId())
						select p).FirstOrDefault<IMissionPack>();
				}
				// When no pack requires this vehicle, the previously selected pack is restored
				// rather than leaving the selection null.
				missionPack = (missionPack ?? player.City.GetSelectedMissionPack());
				player.City.SetSelectedMissionPack(missionPack);
				IMission mission = null;
				// A completed pack, or no pack at all, leaves the mission null.
				if (missionPack != null && !missionPack.IsComplete)
				{
					// Takes the first available mission. If none is available it falls back to the
					// pack's last mission, so a started pack still yields a mission.
					mission = (missionPack.FirstAvailableMission() ?? missionPack.Missions.LastOrDefault<IMission>());
				}
				// Raised even with a null mission, so listeners are always told the outcome of the
				// purchase.
				GameEventSystem.Instance.AddEvent(new MissionSelectedControlEvent(mission, false));
			};
		}

		/// <summary>
		/// Chains to the default constructor, so the lists and CardPurchase exist before the fields
		/// below are set. A new vehicle starts locked, not purchased, not broken and at full
		/// health.
		/// </summary>
		public VehicleSaleInfo(string carId, Vector3g position, float angle, VehicleParameters storeVehicleParams) : this()
		{
			this.Id = carId;
			this.Position = position;
			this.Angle = angle;
			this.Inventory = new ItemStorage<ItemQuantity>(new List<ItemQuantity>());
			this.Upgradable = new CardUpgradable<VehicleSaleInfoLevel>();
			// Health is a fraction from 0 to 1, and 1 means fully repaired.
			this._freerideHealth = 1f;
			this.StoreVehicleParams = storeVehicleParams;
			this.UpgrageCategories = new List<VehicleUpgradeCategory>();
			this.IsBroken = false;
			this.IsLocked = true;
			this.IsPurchased = false;
		}

		/// <summary>
		/// A locked vehicle always reports 0. Otherwise the result adds every component's and every
		/// category's NewCount; for example, components with 2 and 1 and one category with 3 give
		/// 6.
		/// </summary>
		public virtual int GetNewCount()
		{
			return this.IsLocked ? 0 : (this.Components.Sum((VehicleComponent x) => x.NewCount) + this.UpgrageCategories.Sum((VehicleUpgradeCategory c) => c.NewCount));
		}

		/// <summary>
		/// Negative level indexes count as 0. For example, component indexes -1, 0 and 2 give 0 + 0
		/// + 2 = 2.
		/// </summary>
		public int GetComponentUpgradedCount()
		{
			return this.Components.Sum((VehicleComponent x) => Math.Max(0, x.Upgradable.CurrentLevelIndex));
		}

		/// <summary>
		/// Sums each component's MaxLevel. Together with GetComponentUpgradedCount this gives a
		/// progress ratio.
		/// </summary>
		public int GetComponentMaxUpgradedCount()
		{
			return this.Components.Sum((VehicleComponent x) => x.Upgradable.MaxLevel);
		}

		public bool IsAnyActiveMission
		{
			get
			{
				return this.ActiveMissions.Count > 0;
			}
		}

		/// <summary>
		/// The GUI-broken flag is sampled before the change and compared afterwards, because
		/// Changed handlers run in between. VehicleBrokenForGuiChange fires only if the flag
		/// flipped.
		/// </summary>
		public void AddActiveMission(IMission mission)
		{
			bool isBrokenForGui = this.IsBrokenForGui;
			// List.Add does not check for duplicates, so the same mission can be added twice.
			// RemoveActiveMission then removes only one occurrence.
			this.ActiveMissions.Add(mission);
			this.Change();
			if (isBrokenForGui != this.IsBrokenForGui && this.VehicleBrokenForGuiChange != null)
			{
				this.VehicleBrokenForGuiChange(this, EventArgs.Empty);
			}
		}

		public void RemoveActiveMission(IMission mission)
		{
			bool isBrokenForGui = this.IsBrokenForGui;
			// Removing a mission that is not in the list raises nothing.
			if (this.ActiveMissions.Remove(mission))
			{
				this.Change();
				if (isBrokenForGui != this.IsBrokenForGui && this.VehicleBrokenForGuiChange != null)
				{
					this.VehicleBrokenForGuiChange(this, EventArgs.Empty);
				}
			}
		}

		public event Action<CommandResult> CanUpgradeChanged;

		public event Action<CommandResult> CanRepairChanged;

		public event Action<CommandResult> CanUpgradeSelectedComponentChanged;

		/// <summary>
		/// The command exists only between CreateCommands in Initialize and DeleteCommands in
		/// Uninitialize. Outside that window this call has no command to ask.
		/// </summary>
		public CommandResult CanUpgrade()
		{
			return this.UpgradeCommand.CanExecute();
		}

		public CommandResult CanUpgradeSelectedComponent()
		{
			return this.UpgradeSelectedComponentCommand.CanExecute();
		}

		/// <summary>
		/// Does nothing if the vehicle is already purchased. Free levels are taken before Purchased
		/// is raised, so handlers see the raised level.
		/// </summary>
		public virtual void Purchase()
		{
			if (this.IsPurchased)
			{
				return;
			}
			this.IsPurchased = true;
			this.UpgradeWhileAvailable();
			if (this.Purchased != null)
			{
				this.Purchased(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Takes levels that cost nothing. It keeps upgrading while a level is available and the
		/// next level either lists no conversion items or has a first item with quantity 0. Only
		/// the first item is checked, and the player's inventory is never touched.
		/// </summary>
		public virtual void UpgradeWhileAvailable()
		{
			if (!this.IsPurchased)
			{
				return;
			}
			while (this.Upgradable.CanUpgrade && (this.Upgradable.NextLevel.Requirements.ItemsForConversion.Count == 0 || this.Upgradable.NextLevel.Requirements.ItemsForConversion.First<ItemQuantity>().Quantity == 0L))
			{
				this.Upgradable.Upgrade();
			}
		}

		/// <summary>
		/// Purchased is raised before Unlocked, because Purchase runs first.
		/// </summary>
		protected virtual void Buy()
		{
			this.Purchase();
			this.Unlock();
		}

		/// <summary>
		/// The next level's requirements are applied to the player's inventory before Upgrade,
		/// because NextLevel moves on after the upgrade.
		/// </summary>
		protected void Upgrade()
		{
			this.Upgradable.NextLevel.Requirements.Apply(PlayerManager.Instance.Player.Inventory);
			this.Upgradable.Upgrade();
		}

		/// <summary>
		/// Needs a selected component. The upgrade-selected-component command checks this in
		/// InternalCanExecute before it runs this action.
		/// </summary>
		protected void UpgradeSelectedComponent()
		{
			this.SelectedComponent.CanUpgrade().Execute(true);
		}

		public CommandResult CanRepair()
		{
			return this.RepairCommand.CanExecute();
		}

		/// <summary>
		/// The cost is read before repairing, because RepairGemsCost is re-evaluated from
		/// restore_time, which drops to 0 at full health. The same captured amount is reported in
		/// VehicleRepaired.
		/// </summary>
		protected virtual void BuyRepair()
		{
			long repairGemsCost = this.RepairGemsCost;
			PlayerManager.Instance.Player.Inventory.Remove(ItemType.Crystal, repairGemsCost);
			this.RepairTotal();
			if (this.VehicleRepaired != null)
			{
				this.VehicleRepaired(this, repairGemsCost);
			}
		}

		/// <summary>
		/// The restored amount is computed before health is set. For example, health 0.3 reports
		/// 0.7 restored.
		/// </summary>
		protected virtual void RepairTotal()
		{
			float restoredAmount = 1f - this._freerideHealth;
			this.SetHealth(1f);
			if (this.VehicleRestoreCardApplied != null)
			{
				this.VehicleRestoreCardApplied(this, new SingleEventArgs<float>(restoredAmount));
			}
		}

		public event EventHandler Unlocked;

		/// <summary>
		/// Returns false when the vehicle is already unlocked. NewCount is recomputed last, because
		/// GetNewCount returns 0 while IsLocked is still true.
		/// </summary>
		public bool Unlock()
		{
			if (!this.IsLocked)
			{
				return false;
			}
			this.IsNew = true;
			this.IsLocked = false;
			if (this.Unlocked != null)
			{
				this.Unlocked(this, EventArgs.Empty);
			}
			this.NewCount = this.GetNewCount();
			return true;
		}

		/// <summary>
		/// Registers the base first and then every child. Unregister releases them in reverse
		/// order, ending with the base.
		/// </summary>
		public override void Register(IEntityContainer container)
		{
			base.Register(container);
			this.Inventory.Register(container);
			foreach (VehicleUpgradeCategory vehicleUpgradeCategory in this.UpgrageCategories)
			{
				vehicleUpgradeCategory.Register(container);
			}
			foreach (VehicleComponent vehicleComponent in this.Components)
			{
				vehicleComponent.Register(container);
			}
			this.CardPurchase.Register(container);
		}

		public override void Unregister(IEntityContainer container)
		{
			this.CardPurchase.Unregister(container);
			foreach (VehicleUpgradeCategory vehicleUpgradeCategory in this.UpgrageCategories)
			{
				vehicleUpgradeCategory.Unregister(container);
			}
			foreach (VehicleComponent vehicleComponent in this.Components)
			{
				vehicleComponent.Unregister(container);
			}
			this.Inventory.Unregister(container);
			base.Unregister(container);
		}

		/// <summary>
		/// Runs only if the base initialization succeeds. Children are initialized before their
		/// events are wired. The commands are created before anything can query CanUpgrade or
		/// CanRepair. Every subscription made here is removed in Uninitialize.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				return false;
			}
			this.Inventory.Initialize();
			this.Inventory.ItemInteracted += new Action<IItemStorage, ItemQuantity>(this.InventoryOnItemInteracted);
			foreach (VehicleUpgradeCategory vehicleUpgradeCategory in this.UpgrageCategories)
			{
				vehicleUpgradeCategory.Initialize();
				vehicleUpgradeCategory.EnabledUpgradeChanged += new Action<VehicleUpgrade, VehicleUpgrade>(this.OnUpgradeCategoryEnabledUpgradeChanged);
				vehicleUpgradeCategory.Changed += new EventHandler<EventArgs>(this.OnUpgradeCategoryChanged);
				vehicleUpgradeCategory.NewCountChanged += new Action<VehicleUpgradeCategory, int>(this.OnUpgradeCategoryNewCountChanged);
			}
			foreach (VehicleComponent vehicleComponent in this.Components)
			{
				vehicleComponent.Initialize();
				vehicleComponent.SelectionChanged += new EventHandler<SingleEventArgs<bool>>(this.OnVehicleComponentSelectionChanged);
				vehicleComponent.Upgradable.LevelChanged += new Action<int>(this.OnComponentUpgradableLevelChanged);
				vehicleComponent.NewCountChanged += new Action<VehicleComponent, int>(this.OnVehicleComponentNewCountChanged);
			}
			this.Upgradable.LevelChanged += new Action<int>(this.OnUpgradableLevelChanged);
			this.Upgradable.CardsCollectedChanged += new Action<int>(this.OnCardsCollectedChanged);
			this.Upgradable.PotentialLevelChanged += new Action<int, int>(this.UpgradableOnPotentialLevelChanged);
			this.CreateCommands();
			// The cached counters are filled once here. After this only the event handlers keep
			// them current.
			this.NewCount = this.GetNewCount();
			this.TotalComponentUpgraded = this.GetComponentUpgradedCount();
			// The first component already flagged as selected becomes SelectedComponent. The
			// setter then raises SelectedComponentChanged with a null previous value.
			this.SelectedComponent = this.Components.FirstOrDefault((VehicleComponent c) => c.IsSelected);
			// For example, a restore time of 300 gives 1/300 health per second, which refills from
			// 0 in 300 seconds. A restore time of 0 gives positive infinity in float division.
			this.HealthRestorePerSecond = 1f / this.HealthRestoreTime;
			Player player = PlayerManager.Instance.Player;
			// ConfigApplied is a static event. It is unsubscribed in Uninitialize so the instance
			// is no longer called.
			ConfigHelper.ConfigApplied += new Action<Player, ParkingMania2.Economy.Config.Config>(this.ConfigHelperOnConfigApplied);
			// VehicleKind is tested as bit flags: a city state matches if its key shares any bit
			// with this vehicle's kind, and each pack of every matching state is watched.
			foreach (IMissionPack missionPack in from pair in player.City.States
			where (pair.Key & this.VehicleKind) != 0
			from pack in pair.Value.MissionPacks
			select pack)
			{
				missionPack.Changed += new EventHandler<EventArgs>(this.PackOnChanged);
			}
			this.CardPurchase.Initialize();
			return true;
		}

		/// <summary>
		/// Counts missions this vehicle can start now. For each matching pack it takes the first
		/// available mission, or else the last one. It keeps only AbstractMission instances that
		/// are unfinished, top-level, not yet shown, have a start command and accept this vehicle.
		/// </summary>
		public int VehicleOrientiedMissionCount()
		{
			Player player = PlayerManager.Instance.Player;
			int count = (from mission in player.City.States.Where((KeyValuePair<VehicleKind, CityState> pair) => (pair.Key & this.VehicleKind) != 0).SelectMany((KeyValuePair<VehicleKind, CityState> pair) => pair.Value.MissionPacks).Select((IMissionPack pack) => pack.FirstAvailableMission() ?? pack.Missions.LastOrDefault<IMission>()).OfType<AbstractMission>()
			where !mission.IsFinished && mission.ParentMission == null && !mission._isShowed && mission.StartCommand != null && mission.CanStartWithVehicle(this).IsOk()
			select mission).Count<AbstractMission>();
			return count;
		}

		/// <summary>
		/// Mirrors Initialize: the commands are deleted first, and every handler added there is
		/// removed before each child is uninitialized.
		/// </summary>
		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
			{
				return false;
			}
			this.DeleteCommands();
			this.Inventory.ItemInteracted -= new Action<IItemStorage, ItemQuantity>(this.InventoryOnItemInteracted);
			this.Inventory.Uninitialize();
			this.Upgradable.LevelChanged -= new Action<int>(this.OnUpgradableLevelChanged);
			this.Upgradable.CardsCollectedChanged -= new Action<int>(this.OnCardsCollectedChanged);
			this.Upgradable.PotentialLevelChanged -= new Action<int, int>(this.UpgradableOnPotentialLevelChanged);
			foreach (VehicleUpgradeCategory vehicleUpgradeCategory in this.UpgrageCategories)
			{
				vehicleUpgradeCategory.EnabledUpgradeChanged -= new Action<VehicleUpgrade, VehicleUpgrade>(this.OnUpgradeCategoryEnabledUpgradeChanged);
				vehicleUpgradeCategory.Changed -= new EventHandler<EventArgs>(this.OnUpgradeCategoryChanged);
				vehicleUpgradeCategory.NewCountChanged -= new Action<VehicleUpgradeCategory, int>(this.OnUpgradeCategoryNewCountChanged);
				vehicleUpgradeCategory.Uninitialize();
			}
			foreach (VehicleComponent vehicleComponent in this.Components)
			{
				vehicleComponent.SelectionChanged -= new EventHandler<SingleEventArgs<bool> >(this.OnVehicleComponentSelectionChanged);
				vehicleComponent.Upgradable.LevelChanged -= new Action<int>(this.OnComponentUpgradableLevelChanged);
				vehicleComponent.NewCountChanged -= new Action<VehicleComponent, int>(this.OnVehicleComponentNewCountChanged);
				vehicleComponent.Uninitialize();
			}
			Player player = PlayerManager.Instance.Player;
			ConfigHelper.ConfigApplied -= new Action<Player, ParkingMania2.Economy.Config.Config>(this.ConfigHelperOnConfigApplied);
			foreach (IMissionPack missionPack in from pair in player.City.States
			where (pair.Key & this.VehicleKind) != 0
			from pack in pair.Value.MissionPacks
			select pack)
			{
				missionPack.Changed -= new EventHandler<EventArgs>(this.PackOnChanged);
			}
			this.CardPurchase.Uninitialize();
			return true;
		}

		/// <summary>
		/// Builds the current parameters: store parameters, plus the enabled upgrade of each
		/// category, plus the previous-level parameters of each unlocked component.
		/// </summary>
		protected void CalculateVehicleParams()
		{
			VehicleParameters result = this.StoreVehicleParams;
			foreach (VehicleUpgradeCategory vehicleUpgradeCategory in this.UpgrageCategories.Where((VehicleUpgradeCategory category) => category.EnabledUpgrade != null))
			{
				result += vehicleUpgradeCategory.EnabledUpgrade.UpgradeParams;
			}
			foreach (VehicleComponent vehicleComponent in this.Components.Where((VehicleComponent c) => !c.IsLocked))
			{
				result += vehicleComponent.Upgradable.PreviousLevel.LevelParams;
			}
			// Luxury is replaced rather than summed. It is the vehicle's current-level luxury plus
			// every component's previous-level luxury, whether the component is locked or not, and
			// a null level counts as 0. For example, 100 plus components at 20 and null gives 120.
			result.Luxury = ((this.Upgradable.CurrentLevel == null) ? 0L : this.Upgradable.CurrentLevel.Luxury) + this.Components.Sum((VehicleComponent u) => (u.Upgradable.PreviousLevel == null) ? 0L : u.Upgradable.PreviousLevel.Luxury);
			// Assigned through the VehicleParams setter, so change events and capacity checks run.
			this.VehicleParams = result;
		}

		/// <summary>
		/// Computes the range shown for each parameter. The maximum adds every component's last
		/// level and, per upgrade type, the largest upgrade, or the sum for the default type. The
		/// minimum adds no component levels and takes the smallest upgrade per type.
		/// </summary>
		protected void CalculateAndSetMaxVehicleParams()
		{
			// Aggregate without a seed needs at least one component. With an empty Components list
			// it throws InvalidOperationException.
			VehicleParameters maxParameters = this.StoreVehicleParams + (from c in this.Components
			select c.Upgradable.LastLevel.LevelParams).Aggregate((VehicleParameters f, VehicleParameters s) => f + s);
			// Upgrades from all categories are grouped by UpgradeType once, and each parameter sum
			// below reuses those groups.
			List<IGrouping<UpgradeType, VehicleUpgrade>> upgrades = (from v in this.UpgrageCategories.SelectMany((VehicleUpgradeCategory c) => c.Upgrades)
			group v by v.UpgradeType).ToList<IGrouping<UpgradeType, VehicleUpgrade>>();
			maxParameters.BreakingForce += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.BreakingForce);
			maxParameters.EnginePower += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.EnginePower);
			maxParameters.GasolinePerKilometer += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.GasolinePerKilometer);
			maxParameters.Mass += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Mass);
			maxParameters.MaxSpeed += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.MaxSpeed);
			maxParameters.MaxSteerAngle += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.MaxSteerAngle);
			maxParameters.WheelSpringDamper += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.WheelSpringDamper);
			maxParameters.WheelSpringDistance += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.WheelSpringDistance);
			maxParameters.WheelSpringForce += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.WheelSpringForce);
			maxParameters.HumanCapacity += (ulong)this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.HumanCapacity);
			maxParameters.Capacity += (ulong)this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Capacity);
			maxParameters.Efficiency += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Efficiency);
			maxParameters.Accelerate += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Accelerate);
			maxParameters.Durability += this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Durability);
			// Maximum luxury is the last vehicle level, plus every component's last level, plus
			// the best upgrades.
			maxParameters.Luxury = this.Upgradable.LastLevel.Luxury + this.Components.Sum((VehicleComponent u) => u.Upgradable.LastLevel.Luxury) + this.CalculateUpgradeMaxSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Luxury);
			this.MaxVehicleParams = maxParameters;
			VehicleParameters minParameters = this.StoreVehicleParams;
			minParameters.BreakingForce += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.BreakingForce);
			minParameters.EnginePower += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.EnginePower);
			minParameters.GasolinePerKilometer += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.GasolinePerKilometer);
			minParameters.Mass += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Mass);
			minParameters.MaxSpeed += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.MaxSpeed);
			minParameters.MaxSteerAngle += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.MaxSteerAngle);
			minParameters.WheelSpringDamper += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.WheelSpringDamper);
			minParameters.WheelSpringDistance += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.WheelSpringDistance);
			minParameters.WheelSpringForce += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.WheelSpringForce);
			minParameters.HumanCapacity += (ulong)this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.HumanCapacity);
			minParameters.Capacity += (ulong)this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Capacity);
			minParameters.Efficiency += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Efficiency);
			minParameters.Accelerate += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Accelerate);
			minParameters.Durability += this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Durability);
			// Minimum luxury starts from the vehicle's first level, Levels[0], and leaves out
			// component luxury.
			minParameters.Luxury = this.Upgradable.Levels[0].Luxury + this.CalculateUpgradeMinSum(upgrades, (VehicleUpgrade x) => x.UpgradeParams.Luxury);
			this.MinVehicleParams = minParameters;
		}

		/// <summary>
		/// Upgrades of the default type are summed and every other type contributes only its
		/// largest value. For example, type A upgrades of 10 and 25 plus default-type upgrades of 5
		/// and 5 give 25 + 10 = 35.
		/// </summary>
		protected float CalculateUpgradeMaxSum(IEnumerable<IGrouping<UpgradeType, VehicleUpgrade>> upgrades, Func<VehicleUpgrade, float> selector)
		{
			return upgrades.Select<IGrouping<UpgradeType, VehicleUpgrade>, float>((IGrouping<UpgradeType, VehicleUpgrade> g) => g.Key == default(UpgradeType) ? g.Sum(selector) : g.Max(selector)).Sum((float x) => x);
		}

		protected long CalculateUpgradeMaxSum(IEnumerable<IGrouping<UpgradeType, VehicleUpgrade>> upgrades, Func<VehicleUpgrade, long> selector)
		{
			return upgrades.Select<IGrouping<UpgradeType, VehicleUpgrade>, long>((IGrouping<UpgradeType, VehicleUpgrade> g) => g.Key == default(UpgradeType) ? g.Sum(selector) : g.Max(selector)).Sum((long x) => x);
		}

		/// <summary>
		/// Same as the maximum, but non-default types contribute their smallest value. With the
		/// example above, 10 + 10 = 20.
		/// </summary>
		protected float CalculateUpgradeMinSum(IEnumerable<IGrouping<UpgradeType, VehicleUpgrade>> upgrades, Func<VehicleUpgrade, float> selector)
		{
			return upgrades.Select<IGrouping<UpgradeType, VehicleUpgrade>, float>((IGrouping<UpgradeType, VehicleUpgrade> g) => g.Key == default(UpgradeType) ? g.Sum(selector) : g.Min(selector)).Sum((float x) => x);
		}

		protected long CalculateUpgradeMinSum(IEnumerable<IGrouping<UpgradeType, VehicleUpgrade>> upgrades, Func<VehicleUpgrade, long> selector)
		{
			return upgrades.Select<IGrouping<UpgradeType, VehicleUpgrade>, long>((IGrouping<UpgradeType, VehicleUpgrade> g) => g.Key == default(UpgradeType) ? g.Sum(selector) : g.Min(selector)).Sum((long x) => x);
		}

		/// <summary>
		/// Called before each expression evaluation so the constants reflect the current state. For
		/// example, "lux" is luxury divided by 1000, so 2500 becomes 2.5.
		/// </summary>
		protected void FillContext()
		{
			// restore_time comes from BrokenRemainTime, which divides by HealthRestorePerSecond,
			// so it depends on the rate already set.
			this._parserContext.AddConstant("restore_time", this.BrokenRemainTime);
			this._parserContext.AddConstant("car_max_luxury", (float)this.MaxVehicleParams.Luxury);
			this._parserContext.AddConstant("car_luxury", (float)this.Luxury);
			this._parserContext.AddConstant("lux", (float)this.Luxury / 1000f);
			this._parserContext.AddConstant("base_luxury", (float)this.StoreVehicleParams.Luxury);
			// True while the player has completed no mission with this vehicle's kind.
			this._parserContext.AddConstant("in_first_mission", !PlayerManager.Instance.Player.IsCompleteAnyMission(this.VehicleKind));
			this._parserContext.AddConstant("is_locked", this.IsLocked);
			this._parserContext.AddConstant("car_level", (float)this.Upgradable.CurrentLevelIndex);
			this._parserContext.AddConstant("car_potential_level", (float)this.Upgradable.PotentialLevelIndex);
			// Never below VehicleStartLevel, the first level that requires cards.
			this._parserContext.AddConstant("potential_star_count", (float)Math.Max(this.Upgradable.PotentialLevelIndex, this.VehicleStartLevel));
			this._parserContext.AddConstant("car_cards_remain", (float)this.Upgradable.CardsRemain);
			// Adds RequiredCards across every level, including levels that are already reached.
			this._parserContext.AddConstant("car_cards_total", (float)(from l in this.Upgradable.Levels
			select l.RequiredCards).Sum());
		}

		private void OnUpgradeCategoryEnabledUpgradeChanged(VehicleUpgrade vehicleUpgrade, VehicleUpgrade upgrade)
		{
			this.Change();
		}

		private void OnUpgradeCategoryChanged(object sender, EventArgs eventArgs)
		{
			this.Change();
		}

		/// <summary>
		/// A new config can change what counts as new, so the count is rebuilt.
		/// </summary>
		private void ConfigHelperOnConfigApplied(Player player, ParkingMania2.Economy.Config.Config config)
		{
			this.NewCount = this.GetNewCount();
		}

		/// <summary>
		/// Recounts only when the sender is a mission pack.
		/// </summary>
		private void PackOnChanged(object sender, EventArgs eventArgs)
		{
			if (sender is IMissionPack)
			{
				this.NewCount = this.GetNewCount();
			}
		}

		/// <summary>
		/// Unlocks the categories and components whose UnlockLevel equals the new level exactly.
		/// The matches are copied to lists before iterating, because unlocking may raise events
		/// that touch the collections.
		/// </summary>
		private void OnUpgradableLevelChanged(int vehicleLevel)
		{
			(from c in this.UpgrageCategories
			where c.UnlockLevel == vehicleLevel
			select c).ToList<VehicleUpgradeCategory>().ForEach(delegate(VehicleUpgradeCategory c)
			{
				c.Unlock();
			});
			(from c in this.Components
			where c.UnlockLevel == vehicleLevel
			select c).ToList<VehicleComponent>().ForEach(delegate(VehicleComponent c)
			{
				c.Unlock();
				// A component unlocked at or before the first free level index is marked as
				// already shown.
				if (vehicleLevel <= this.Upgradable.GetFirstLevelZeroFreeIndex())
				{
					c.IsShowed = true;
				}
			});
			this.Change();
			// Component unlock state feeds CalculateVehicleParams, so the parameters are
			// recomputed after the unlocks above.
			this.CalculateVehicleParams();
		}

		/// <summary>
		/// Keeps a single component selected. When one becomes selected, any other selected
		/// component is cleared, and SelectedComponent is then set to the first component still
		/// flagged.
		/// </summary>
		protected virtual void OnVehicleComponentSelectionChanged(object sender, SingleEventArgs<bool> singleEventArgs)
		{
			VehicleComponent component = sender as VehicleComponent;
			if (singleEventArgs.Data)
			{
				VehicleComponent vehicleComponent = this.Components.FirstOrDefault((VehicleComponent u) => u.IsSelected && !object.Equals(u, component));
				if (vehicleComponent != null)
				{
					vehicleComponent.IsSelected = false;
				}
			}
			this.SelectedComponent = this.Components.FirstOrDefault((VehicleComponent u) => u.IsSelected);
		}

		/// <summary>
		/// A component level changes both the parameters and the total upgrade count.
		/// </summary>
		private void OnComponentUpgradableLevelChanged(int categoryLevel)
		{
			this.Change();
			this.CalculateVehicleParams();
			this.TotalComponentUpgraded = this.GetComponentUpgradedCount();
		}

		protected void UpgradableOnPotentialLevelChanged(int newLevel, int oldLevel)
		{
			this.NewCount = this.GetNewCount();
		}

		/// <summary>
		/// As soon as enough cards are collected for an upgrade, the vehicle is purchased and
		/// unlocked automatically. Purchase also takes any free levels.
		/// </summary>
		public void OnCardsCollectedChanged(int cards)
		{
			if (this.Upgradable.CanUpgrade)
			{
				this.Purchase();
				this.Unlock();
			}
		}

		/// <summary>
		/// Each command's CanExecuteChanged is forwarded to the matching public event.
		/// DeleteCommands removes these handlers.
		/// </summary>
		protected virtual void CreateCommands()
		{
			this.RepairCommand = new VehicleSaleInfo.VehicleSaleInfoRepairCommand(this);
			this.UpgradeCommand = new VehicleSaleInfo.VehicleSaleInfoUpgradeCommand(this);
			this.UpgradeSelectedComponentCommand = new VehicleSaleInfo.VehicleSaleInfoUpgradeSelectedComponentCommand(this);
			this.RepairCommand.CanExecuteChanged += new Action<CommandResult>(this.RepairCommandOnCanExecuteChanged);
			this.UpgradeCommand.CanExecuteChanged += new Action<CommandResult>(this.UpgradeCommandOnCanExecuteChanged);
			this.UpgradeSelectedComponentCommand.CanExecuteChanged += new Action<CommandResult>(this.UpgradeSelectedComponentCommandOnCanExecuteChanged);
		}

		protected void UpgradeCommandOnCanExecuteChanged(CommandResult commandResult)
		{
			if (this.CanUpgradeChanged != null)
			{
				this.CanUpgradeChanged(commandResult);
			}
		}

		protected void RepairCommandOnCanExecuteChanged(CommandResult commandResult)
		{
			if (this.CanRepairChanged != null)
			{
				this.CanRepairChanged(commandResult);
			}
		}

		protected void UpgradeSelectedComponentCommandOnCanExecuteChanged(CommandResult commandResult)
		{
			if (this.CanUpgradeSelectedComponentChanged != null)
			{
				this.CanUpgradeSelectedComponentChanged(commandResult);
			}
		}

		private void OnVehicleComponentNewCountChanged(VehicleComponent arg1, int arg2)
		{
			this.NewCount = this.GetNewCount();
		}

		private void OnUpgradeCategoryNewCountChanged(VehicleUpgradeCategory arg1, int arg2)
		{
			this.NewCount = this.GetNewCount();
		}

		/// <summary>
		/// Handlers are removed before each command is disposed. Afterwards the fields are null, so
		/// CanUpgrade, CanRepair and CanUpgradeSelectedComponent need a fresh Initialize.
		/// </summary>
		protected virtual void DeleteCommands()
		{
			this.RepairCommand.CanExecuteChanged -= new Action<CommandResult>(this.RepairCommandOnCanExecuteChanged);
			this.UpgradeCommand.CanExecuteChanged -= new Action<CommandResult>(this.UpgradeCommandOnCanExecuteChanged);
			this.UpgradeSelectedComponentCommand.CanExecuteChanged -= new Action<CommandResult>(this.UpgradeSelectedComponentCommandOnCanExecuteChanged);
			this.RepairCommand.Dispose();
			this.UpgradeCommand.Dispose();
			this.UpgradeSelectedComponentCommand.Dispose();
			this.RepairCommand = null;
			this.UpgradeCommand = null;
			this.UpgradeSelectedComponentCommand = null;
		}

		public event Action<IWorldObject, Vector3g, float> BeforePositionChanged;

		/// <summary>
		/// Listeners get the new position while Position still holds the old one, so they can
		/// compare the two.
		/// </summary>
		public void SetPosition(Vector3g position, float angle)
		{
			if (this.BeforePositionChanged != null)
			{
				this.BeforePositionChanged(this, position, angle);
			}
			this.Position = position;
			this.Angle = angle;
		}

		public Vector3g Position { get; set; }

		public float X
		{
			get
			{
				return this.Position.X;
			}
		}

		public float Y
		{
			get
			{
				return this.Position.Y;
			}
		}

		public float Z
		{
			get
			{
				return this.Position.Z;
			}
		}

		public float Angle { get; set; }

		public event EventHandler<SingleEventArgs<float>> VehicleRestoreCardApplied;

		public event EventHandler<SingleEventArgs<VehicleParameters>> ParamsChanged;

		/// <summary>
		/// The luxury parameter scaled by a factor of 1 through GetCeilScaledParameter.
		/// </summary>
		public float BonusForLuxery
		{
			get
			{
				return this.VehicleParams.GetCeilScaledParameter(VehicleParameterType.Luxury, 1f);
			}
		}

		/// <summary>
		/// Current parameters, normally set by CalculateVehicleParams.
		/// </summary>
		public VehicleParameters VehicleParams
		{
			get
			{
				return this._vehicleParams;
			}
			set
			{
				// The capacities are read before the new parameters are stored, so a change in
				// either maximum can be detected below.
				ulong goodsMaxCapacity = 0UL;
				ulong humansMaxCapacity = 0UL;
				goodsMaxCapacity = this.GoodsMaxCapacity;
				humansMaxCapacity = this.HumansMaxCapacity;
				if (!object.Equals(this._vehicleParams, value))
				{
					VehicleParameters previousParams = this._vehicleParams;
					this._vehicleParams = value;
					// The health fraction stays the same, but a new Durability changes the health
					// points derived from it. HealthChanged is therefore raised with equal new and
					// old fractions.
					if (Math.Abs(this._vehicleParams.Durability - previousParams.Durability) > float.Epsilon && this.HealthChanged != null)
					{
						this.HealthChanged(this, this.Health, this.Health);
					}
					if (this.ParamsChanged != null)
					{
						this.ParamsChanged(this, new SingleEventArgs<VehicleParameters>(previousParams));
					}
				}
				// Checked even when the parameters are equal, so the inventory is refreshed
				// whenever a maximum capacity changes.
				if (goodsMaxCapacity != this.GoodsMaxCapacity || humansMaxCapacity != this.HumansMaxCapacity)
				{
					this.Inventory.Change();
				}
				// The restore time can depend on luxury, so the rate is recomputed once the
				// instance is initialized.
				if (this.IsInitialized)
				{
					this.HealthRestorePerSecond = 1f / this.HealthRestoreTime;
				}
			}
		}

		[fsIgnore]
		public VehicleParameters StoreVehicleParams { get; set; }

		[fsIgnore]
		public VehicleParameters MaxVehicleParams { get; protected set; }

		[fsIgnore]
		public VehicleParameters MinVehicleParams { get; protected set; }

		/// <summary>
		/// Holds the cargo. The Add and Remove methods of this class check capacity before
		/// forwarding to it.
		/// </summary>
		public ItemStorage<ItemQuantity> Inventory { get; set; }

		/// <summary>
		/// Health fraction clamped to 0 to 1. Changes smaller than MathHelper.Equal's tolerance
		/// raise nothing. For example, health 0.2 minus 0.7 clamps to 0 and sets IsBroken.
		/// </summary>
		public float Health
		{
			get
			{
				return this._freerideHealth;
			}
			protected set
			{
				float clampedHealth = MathHelper.Clamp01(value);
				if (!MathHelper.Equal(this._freerideHealth, clampedHealth))
				{
					bool isBrokenForGui = this.IsBrokenForGui;
					float previousHealth = this._freerideHealth;
					this._freerideHealth = clampedHealth;
					if (!this.IsBroken && this._freerideHealth <= 0f)
					{
						this.IsBroken = true;
					}
					else if (this.IsBroken && this._freerideHealth > float.Epsilon)
					{
						this.IsBroken = false;
					}
					if (isBrokenForGui != this.IsBrokenForGui && this.VehicleBrokenForGuiChange != null)
					{
						this.VehicleBrokenForGuiChange(this, EventArgs.Empty);
					}
					if (this.HealthChanged != null)
					{
						this.HealthChanged(this, clampedHealth, previousHealth);
					}
				}
			}
		}

		/// <summary>
		/// True for any health below full. This is a wider condition than IsBroken, which needs
		/// health 0.
		/// </summary>
		public bool IsBrokenForGui
		{
			get
			{
				return this.Health < 1f;
			}
		}

		/// <summary>
		/// Raises VehicleBrokenChange on every flip. The GUI-broken event fires only if the flag
		/// also changed meanwhile.
		/// </summary>
		public bool IsBroken
		{
			get
			{
				return this._isBroken;
			}
			set
			{
				if (this._isBroken != value)
				{
					bool isBrokenForGui = this.IsBrokenForGui;
					this._isBroken = value;
					if (this.VehicleBrokenChange != null)
					{
						this.VehicleBrokenChange(this, EventArgs.Empty);
					}
					if (isBrokenForGui != this.IsBrokenForGui && this.VehicleBrokenForGuiChange != null)
					{
						this.VehicleBrokenForGuiChange(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Seconds to restore from 0 to full at the current rate.
		/// </summary>
		public float BrokenTotalTime
		{
			get
			{
				return 1f / this.HealthRestorePerSecond;
			}
		}

		/// <summary>
		/// For example, health 0.4 at 1/300 per second leaves 0.6 × 300 = 180 seconds. At full
		/// health it is 0.
		/// </summary>
		public float BrokenRemainTime
		{
			get
			{
				if (this.Health >= 1f)
				{
					return 0f;
				}
				return (1f - this.Health) / this.HealthRestorePerSecond;
			}
		}

		public ulong GoodsCapacity
		{
			get
			{
				return this.Inventory.GoodsCapacity;
			}
		}

		public ulong HumansCapacity
		{
			get
			{
				return this.Inventory.HumansCapacity;
			}
		}

		public float GasolineConsumptionPerKilometer
		{
			get
			{
				return this.VehicleParams.GasolinePerKilometer;
			}
		}

		public float HealthRestorePerSecond { get; set; }

		public ulong GoodsMaxCapacity
		{
			get
			{
				return this.VehicleParams.Capacity;
			}
		}

		public ulong HumansMaxCapacity
		{
			get
			{
				return this.VehicleParams.HumanCapacity;
			}
		}

		public long Luxury
		{
			get
			{
				return this.VehicleParams.Luxury;
			}
		}

		public float Efficiency
		{
			get
			{
				return this.VehicleParams.Efficiency;
			}
		}

		public float Accelerate
		{
			get
			{
				return this.VehicleParams.Accelerate;
			}
		}

		public float Durability
		{
			get
			{
				return this.VehicleParams.Durability;
			}
		}

		public event EventHandler<EventArgs> VehicleBrokenChange;

		public event EventHandler<EventArgs> VehicleBrokenForGuiChange;

		public event Action<bool> OnRepairChanged;

		public event Action<VehicleSaleInfo, float, float> HealthChanged;

		public event Action<float> TravelledDistanceChanged;

		public event Action<IEnumerable<ItemQuantityWorldObject>> ItemsArranged;

		/// <summary>
		/// Checks the projected goods and passenger load against the limits taken from
		/// VehicleParams.
		/// </summary>
		public bool CanAdd(ItemQuantity item)
		{
			ulong newGoodsCapacity = this.GoodsCapacity + item.Capacity;
			ulong newHumansCapacity = this.HumansCapacity + item.HumanCapacity;
			return newGoodsCapacity <= this.GoodsMaxCapacity && newHumansCapacity <= this.HumansMaxCapacity;
		}

		/// <summary>
		/// Removal passes only if the remaining load still fits under the maximums. This can fail
		/// when the maximums have shrunk below the current load.
		/// </summary>
		public bool CanRemove(ItemQuantity item)
		{
			ulong newGoodsCapacity = this.GoodsCapacity - item.Capacity;
			ulong newHumansCapacity = this.HumansCapacity - item.HumanCapacity;
			return newGoodsCapacity <= this.GoodsMaxCapacity && newHumansCapacity <= this.HumansMaxCapacity;
		}

		public bool CanRemove(ulong itemsCapacity, ulong itemsHumanCapacity)
		{
			ulong newGoodsCapacity = this.GoodsCapacity - itemsCapacity;
			ulong newHumansCapacity = this.HumansCapacity - itemsHumanCapacity;
			return newGoodsCapacity <= this.GoodsMaxCapacity && newHumansCapacity <= this.HumansMaxCapacity;
		}

		/// <summary>
		/// Seeded sums give 0 and 0 for an empty list, and the result then depends only on whether
		/// the current load fits.
		/// </summary>
		public bool CanRemove(IEnumerable<ItemQuantity> items, out ulong itemsCapacity, out ulong itemsHumanCapacity)
		{
			itemsCapacity = items.Aggregate(0UL, (ulong capacity, ItemQuantity itemQuantity) => capacity + itemQuantity.Capacity);
			itemsHumanCapacity = items.Aggregate(0UL, (ulong humanCapacity, ItemQuantity itemQuantity) => humanCapacity + itemQuantity.HumanCapacity);
			return this.CanRemove(itemsCapacity, itemsHumanCapacity);
		}

		public bool CanRemove(IEnumerable<ItemQuantity> items)
		{
			ulong itemsCapacity;
			ulong itemsHumanCapacity;
			return this.CanRemove(items, out itemsCapacity, out itemsHumanCapacity);
		}

		public event Action<IItemStorage, ItemQuantity> ItemAdded;

		public event Action<IItemStorage, ItemQuantity> ItemRemoved;

		public event Action<IItemStorage, ItemQuantity> ItemInteracted;

		public void RegisterChangeAction(ItemType itemType, Action<object, ItemQuantityEventArgs> action)
		{
			this.Inventory.RegisterChangeAction(itemType, action);
		}

		public void UnregisterChangeAction(ItemType itemType, Action<object, ItemQuantityEventArgs> action)
		{
			this.Inventory.UnregisterChangeAction(itemType, action);
		}

		/// <summary>
		/// Always true. The setter ignores any value.
		/// </summary>
		public bool RemoveWhenEmpty
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public bool Add(ItemQuantity item)
		{
			return this.Add(item, true);
		}

		public bool Add(IItem item, long count)
		{
			return this.Add(item.ItemType, count);
		}

		public bool Add(ItemType itemType, long count)
		{
			return this.Add(new ItemQuantity(ItemManager.GetItem(itemType), count), true);
		}

		/// <summary>
		/// Changed and ItemAdded are raised only when the item uses goods or passenger capacity. A
		/// zero-capacity item is added silently, but the storage's result is still returned.
		/// </summary>
		public bool Add(ItemQuantity item, bool raiseEvent)
		{
			if (this.CanAdd(item))
			{
				bool result = this.Inventory.Add(item);
				if (result && (item.HumanCapacity != 0UL || item.Capacity != 0UL))
				{
					this.Change();
					if (raiseEvent && this.ItemAdded != null)
					{
						this.ItemAdded(this, item);
					}
				}
				return result;
			}
			return false;
		}

		public bool Remove(ItemQuantity item)
		{
			return this.Remove(item, true);
		}

		public bool Remove(IItem item, long count)
		{
			return this.Remove(item.ItemType, count);
		}

		public bool Remove(ItemType itemType, long count)
		{
			return this.Remove(new ItemQuantity(ItemManager.GetItem(itemType), count), true);
		}

		/// <summary>
		/// Mirrors Add. Removal is refused by CanRemove, and events are raised only for items that
		/// use capacity.
		/// </summary>
		public bool Remove(ItemQuantity item, bool raiseEvent)
		{
			if (this.CanRemove(item))
			{
				bool result = this.Inventory.Remove(item);
				if (result && (item.HumanCapacity != 0UL || item.Capacity != 0UL))
				{
					this.Change();
					if (raiseEvent && this.ItemRemoved != null)
					{
						this.ItemRemoved(this, item);
					}
				}
				return result;
			}
			return false;
		}

		/// <summary>
		/// Removes the items as a batch. It raises Changed once and does not raise ItemRemoved for
		/// each item.
		/// </summary>
		public bool RemoveAll(IEnumerable<ItemQuantity> items)
		{
			ulong itemsCapacity;
			ulong itemsHumanCapacity;
			if (!this.CanRemove(items, out itemsCapacity, out itemsHumanCapacity))
			{
				return false;
			}
			bool result = this.Inventory.RemoveAll(items);
			if (result && (itemsCapacity != 0UL || itemsHumanCapacity != 0UL))
			{
				this.Change();
			}
			return result;
		}

		public ItemQuantity GetItemQuantityClone(ItemType itemType)
		{
			return this.Inventory.GetItemQuantityClone(itemType);
		}

		public bool HasItems(IEnumerable<ItemQuantity> requiredItems)
		{
			return this.Inventory.HasItems(requiredItems);
		}

		public long CountOf(IItem item)
		{
			return this.Inventory.CountOf(item);
		}

		public long CountOf(ItemType itemType)
		{
			return this.Inventory.CountOf(itemType);
		}

		public void Clear()
		{
			this.Inventory.Clear();
		}

		public void SetHealth(float health)
		{
			this.Health = health;
		}

		/// <summary>
		/// Negative damage skips the minimum in DamageRecieved, so health rises by amount divided
		/// by durability. For example, RepairOn(50) at durability 200 adds 0.25. The event reports
		/// the raw 50.
		/// </summary>
		public void RepairOn(float health)
		{
			this.DamageRecieved(-health);
			if (this.VehicleRestoreCardApplied != null)
			{
				this.VehicleRestoreCardApplied(this, new SingleEventArgs<float>(health));
			}
		}

		/// <summary>
		/// Positive damage is raised to at least 0.01 before it is divided by Durability. For
		/// example, 25 damage at durability 100 drops health by 0.25. Zero damage leaves health
		/// unchanged.
		/// </summary>
		public void DamageRecieved(float damage)
		{
			if (damage > 0f)
			{
				damage = Math.Max(damage, 0.01f);
			}
			this.Health -= damage / this.VehicleParams.Durability;
		}

		/// <summary>
		/// Scales the Durability parameter by the given health fraction, or by the current one when
		/// none is given, and casts the result to int.
		/// </summary>
		public int GetHealthPoints(float? health = null)
		{
			VehicleParameters vehicleParams = this.VehicleParams;
			float healthValue = health ?? this.Health;
			return (int)vehicleParams.GetCeilScaledParameter(VehicleParameterType.Durability, healthValue);
		}

		/// <summary>
		/// Ignored outside the game. The position is updated, raising BeforePositionChanged, before
		/// the distance is reported.
		/// </summary>
		public void DistanceTravelled(Vector3g position, float angle, float distance)
		{
			if (GameInfo.IsInGame)
			{
				this.SetPosition(position, angle);
				if (this.TravelledDistanceChanged != null)
				{
					this.TravelledDistanceChanged(distance);
				}
			}
		}

		/// <summary>
		/// Numbers the slots from 0 in enumeration order, and changes each object so its new slot
		/// is applied. A null sequence raises nothing.
		/// </summary>
		public void ArrangeItems(IEnumerable<ItemQuantityWorldObject> items)
		{
			if (items == null)
			{
				return;
			}
			int slotIndex = 0;
			foreach (ItemQuantityWorldObject itemQuantityWorldObject in items)
			{
				itemQuantityWorldObject.VehicleSlot = slotIndex++;
				itemQuantityWorldObject.Change();
			}
			if (this.ItemsArranged != null)
			{
				this.ItemsArranged(items);
			}
		}

		public event Action<ItemQuantityWorldObject> ItemAttached;

		public void AttachItemQuantityWorldObject(ItemQuantityWorldObject worldObject)
		{
			if (this.ItemAttached != null)
			{
				this.ItemAttached(worldObject);
			}
		}

		public event Action<ItemQuantityWorldObject> ItemDettached;

		public void DettachItemQuantityWorldObject(ItemQuantityWorldObject worldObject)
		{
			if (this.ItemDettached != null)
			{
				this.ItemDettached(worldObject);
			}
		}

		public event EventHandler<EventArgs> Changed;

		/// <summary>
		/// Raises Changed with empty args. Most state changes in this class end here.
		/// </summary>
		public void Change()
		{
			this.Change(EventArgs.Empty);
		}

		public void Change(EventArgs args)
		{
			if (this.Changed != null)
			{
				this.Changed(this, args);
			}
		}

		private void InventoryOnItemRemoved(IItemStorage itemStorage, ItemQuantity itemQuantity)
		{
			if (this.ItemRemoved != null)
			{
				this.ItemRemoved(itemStorage, itemQuantity);
			}
		}

		private void InventoryOnItemAdded(IItemStorage itemStorage, ItemQuantity itemQuantity)
		{
			if (this.ItemAdded != null)
			{
				this.ItemAdded(itemStorage, itemQuantity);
			}
		}

		/// <summary>
		/// Forwards the inner inventory's interaction, keeping the inner storage as the sender
		/// rather than this vehicle.
		/// </summary>
		private void InventoryOnItemInteracted(IItemStorage itemStorage, ItemQuantity itemQuantity)
		{
			if (this.ItemInteracted != null)
			{
				this.ItemInteracted(itemStorage, itemQuantity);
			}
		}

		/// <summary>
		/// While the repair tutorial is in progress in the main menu, a damaged vehicle does not
		/// heal.
		/// </summary>
		public void UpdateTime(float deltaTime)
		{
			if (this.IsBrokenForGui && GameInfo.IsMainMenu && PlayerManager.Instance.Player.Tutorials[TutorialType.RepairTutorial].IsInProgress)
			{
				return;
			}
			// Restores unless the vehicle is both selected and running a mission. For example, 0.5
			// s at 1/300 per second adds about 0.00167.
			if (!this.IsSelected || !this.IsAnyActiveMission)
			{
				float restoredHealth = deltaTime * this.HealthRestorePerSecond;
				// The step is at least float.Epsilon, so a zero or negative delta never lowers
				// health.
				if (restoredHealth < float.Epsilon)
				{
					restoredHealth = float.Epsilon;
				}
				this.Health += restoredHealth;
			}
		}

		/// <summary>
		/// The config is applied first, then the current parameters are computed, then the maximum
		/// and minimum.
		/// </summary>
		public void ApplyConfig(IConfig config)
		{
			config.Update(this);
			this.CalculateVehicleParams();
			this.CalculateAndSetMaxVehicleParams();
		}

		public bool _isNew;

		private const string InFirstMissionKey = "in_first_mission";
		private const string RestoreTimeKey = "restore_time";
		private const string LuxuryKey = "car_luxury";
		private const string MaxLuxuryKey = "car_max_luxury";
		private const string LuxuryOver1000Key = "lux";
		private const string BaseLuxuryKey = "base_luxury";

		/// <summary>
		/// One context per vehicle, shared by all three expressions and refilled by FillContext
		/// before each evaluation.
		/// </summary>
		private ParserContext _parserContext = new ParserContext();

		private int _newCount;

		private int _totalComponentUpgraded;
		public List<VehicleUpgradeCategory> UpgrageCategories;

		public List<VehicleComponent> Components;

		/// <summary>
		/// Card-driven level progression of the vehicle itself. Its events drive unlocking,
		/// auto-purchase and NewCount.
		/// </summary>
		public CardUpgradable<VehicleSaleInfoLevel> Upgradable;

		public event Action<VehicleComponent, VehicleComponent> SelectedComponentChanged;

		/// <summary>
		/// The previous component is cleared and marked as shown before the new one is flagged. The
		/// event passes the new component first, then the previous one.
		/// </summary>
		public VehicleComponent SelectedComponent
		{
			get
			{
				return this._selectedComponent;
			}
			set
			{
				if (this._selectedComponent != value)
				{
					VehicleComponent previousComponent = this._selectedComponent;
					if (previousComponent != null)
					{
						previousComponent.IsSelected = false;
						previousComponent.IsShowed = true;
					}
					this._selectedComponent = value;
					if (value != null)
					{
						value.IsSelected = true;
					}
					if (this.SelectedComponentChanged != null)
					{
						this.SelectedComponentChanged(value, previousComponent);
					}
				}
			}
		}

		[fsIgnore]
		public VehicleComponent _selectedComponent;

		public event EventHandler SelectionChanged;

		/// <summary>
		/// Raises SelectionChanged with the new value, only when it changes.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this._isSelected;
			}
			set
			{
				if (value != this._isSelected)
				{
					this._isSelected = value;
					if (this.SelectionChanged != null)
					{
						this.SelectionChanged(this, new SingleEventArgs<bool>(this._isSelected));
					}
				}
			}
		}

		public event EventHandler Purchased;

		public event Action<VehicleSaleInfo, long> VehicleRepaired;

		public ICommand GetUpgradeCommand()
		{
			return this.UpgradeCommand;
		}

		[fsIgnore]
		protected ICommand RepairCommand;

		[fsIgnore]
		protected ICommand UpgradeCommand;

		[fsIgnore]
		protected ICommand UpgradeSelectedComponentCommand;

		[fsIgnore]
		public bool _isSelected;

		[fsIgnore]
		public CardPurchase CardPurchase;

		public event Action<bool> IsShowedChanged;

		/// <summary>
		/// Recomputes NewCount, then notifies listeners, then raises Changed, only on a real
		/// change.
		/// </summary>
		public bool IsShowed
		{
			get
			{
				return this._isShowed;
			}
			set
			{
				if (this._isShowed != value)
				{
					this._isShowed = value;
					this.NewCount = this.GetNewCount();
					if (this.IsShowedChanged != null)
					{
						this.IsShowedChanged(this._isShowed);
					}
					this.Change();
				}
			}
		}

		public bool _isShowed;

		public const float SleepTime = 300f;

		/// <summary>
		/// 0 while the vehicle is locked.
		/// </summary>
		public int VehicleStarCount
		{
			get
			{
				return (!this.IsLocked) ? this.Upgradable.CurrentLevel.StarCount : 0;
			}
		}

		/// <summary>
		/// Star count of the last level.
		/// </summary>
		public int VehicleStarMaxCount
		{
			get
			{
				return this.Upgradable.Levels.Last<VehicleSaleInfoLevel>().StarCount;
			}
		}

		/// <summary>
		/// First level index from 1 onward that requires cards. For example, RequiredCards of [0,
		/// 0, 0, 5] gives 3. If every later level is free, it returns Levels.Count.
		/// </summary>
		public int VehicleStartLevel
		{
			get
			{
				int levelIndex = 1;
				while (levelIndex < this.Upgradable.Levels.Count && this.Upgradable.Levels[levelIndex].RequiredCards == 0)
				{
					levelIndex++;
				}
				return levelIndex;
			}
		}

		[fsIgnore]
		protected VehicleParameters _vehicleParams;

		/// <summary>
		/// Health fraction stored for serialization; Health reads and writes it.
		/// </summary>
		[fsProperty]
		public float _freerideHealth;

		public bool _isBroken;

		[ConfigData]
		public string HealthRestoreTimeExpression;

		/// <summary>
		/// Follows whichever component is selected. On each selection change it moves its
		/// CanUpgradeChanged subscription from the old component to the new one and rechecks.
		/// </summary>
		protected class VehicleSaleInfoUpgradeSelectedComponentCommand : AbstractCommand
		{
			public VehicleSaleInfoUpgradeSelectedComponentCommand(VehicleSaleInfo vehicleSaleInfo)
			{
				this._vehicleSaleInfo = vehicleSaleInfo;
				base.Action = new Action(this._vehicleSaleInfo.UpgradeSelectedComponent);
			}

			protected override void SubscribeEvents()
			{
				this._vehicleSaleInfo.SelectedComponentChanged += new Action<VehicleComponent, VehicleComponent>(this.OnSelectedComponentChanged);
				if (this._vehicleSaleInfo.SelectedComponent != null)
				{
					this._vehicleSaleInfo.SelectedComponent.CanUpgradeChanged += new Action<CommandResult>(this.OnSelectedComponentCanUpgradeChanged);
				}
			}

			protected override void UnsubscribeEvents()
			{
				this._vehicleSaleInfo.SelectedComponentChanged -= new Action<VehicleComponent, VehicleComponent>(this.OnSelectedComponentChanged);
				if (this._vehicleSaleInfo.SelectedComponent != null)
				{
					this._vehicleSaleInfo.SelectedComponent.CanUpgradeChanged -= new Action<CommandResult>(this.OnSelectedComponentCanUpgradeChanged);
				}
			}

			/// <summary>
			/// With no component selected it reports VehicleComponentNotSelected. Otherwise it
			/// returns the component's own upgrade check.
			/// </summary>
			protected override ICommandData InternalCanExecute()
			{
				if (this._vehicleSaleInfo.SelectedComponent == null)
				{
					return CommandData.GetData(CommandStatus.VehicleComponentNotSelected);
				}
				return this._vehicleSaleInfo.SelectedComponent.CanUpgrade().CommandData;
			}

			private void OnSelectedComponentChanged(VehicleComponent newVehicleComponent, VehicleComponent oldVehicleComponent)
			{
				if (oldVehicleComponent != null)
				{
					oldVehicleComponent.CanUpgradeChanged -= new Action<CommandResult>(this.OnSelectedComponentCanUpgradeChanged);
				}
				if (newVehicleComponent != null)
				{
					newVehicleComponent.CanUpgradeChanged += new Action<CommandResult>(this.OnSelectedComponentCanUpgradeChanged);
				}
				this.CheckCanExecute();
			}

			private void OnSelectedComponentCanUpgradeChanged(CommandResult commandResult)
			{
				this.CheckCanExecute();
			}

			public override void Dispose()
			{
				base.Dispose();
				this._vehicleSaleInfo = null;
			}

			protected VehicleSaleInfo _vehicleSaleInfo;
		}

		/// <summary>
		/// Rechecks on crystal changes, on unlock, when the GUI-broken flag flips, and on health
		/// changes while the vehicle is still damaged.
		/// </summary>
		protected class VehicleSaleInfoRepairCommand : AbstractCommand
		{
			public VehicleSaleInfoRepairCommand(VehicleSaleInfo vehicleSaleInfo)
			{
				this._vehicleSaleInfo = vehicleSaleInfo;
				base.Action = new Action(this._vehicleSaleInfo.BuyRepair);
			}

			protected override void SubscribeEvents()
			{
				PlayerManager.Instance.Player.AfterCrystalChanged += new Action<long, long>(this.OnAfterCrystalsChanged);
				this._vehicleSaleInfo.Unlocked += new EventHandler(this.OnUnlocked);
				this._vehicleSaleInfo.VehicleBrokenForGuiChange += new EventHandler<EventArgs>(this.OnVehicleBrokenChanged);
				this._vehicleSaleInfo.HealthChanged += new Action<VehicleSaleInfo, float, float>(this.OnVehicleSaleInfoHealthChanged);
			}

			protected override void UnsubscribeEvents()
			{
				this._vehicleSaleInfo.Unlocked -= new EventHandler(this.OnUnlocked);
				this._vehicleSaleInfo.VehicleBrokenForGuiChange -= new EventHandler<EventArgs>(this.OnVehicleBrokenChanged);
				this._vehicleSaleInfo.HealthChanged -= new Action<VehicleSaleInfo, float, float>(this.OnVehicleSaleInfoHealthChanged);
				PlayerManager.Instance.Player.AfterCrystalChanged -= new Action<long, long>(this.OnAfterCrystalsChanged);
			}

			/// <summary>
			/// Checks in order: locked, not purchased, already at full health. It then reports the
			/// crystals still missing; for example, a cost of 30 with 12 owned reports 18, and 40
			/// owned reports 0.
			/// </summary>
			protected override ICommandData InternalCanExecute()
			{
				if (this._vehicleSaleInfo.IsLocked)
				{
					return CommandData.GetData(CommandStatus.VehicleIsLocked);
				}
				if (this._vehicleSaleInfo.IsPurchased == false)
				{
					return CommandData.GetData(CommandStatus.VehicleNotPurchased);
				}
				if (this._vehicleSaleInfo.IsBrokenForGui == false)
				{
					return CommandData.GetData(CommandStatus.VehicleIsAlreadyRepair);
				}
				ItemType itemType = ItemType.Crystal;
				long repairGemsCost = this._vehicleSaleInfo.RepairGemsCost;
				long count = Math.Max(repairGemsCost - PlayerManager.Instance.Player.Inventory.CountOf(itemType), 0L);
				return new ItemQuantityCommandData(itemType, count, repairGemsCost);
			}

			private void OnAfterCrystalsChanged(long newMoney, long oldMoney)
			{
				this.CheckCanExecute();
			}

			private void OnUnlocked(object sender, EventArgs args)
			{
				this.CheckCanExecute();
			}

			private void OnVehicleBrokenChanged(object source, EventArgs args)
			{
				this.CheckCanExecute();
			}

			/// <summary>
			/// Once health is full, the GUI-broken flip has already triggered a recheck, so this
			/// handler skips it.
			/// </summary>
			private void OnVehicleSaleInfoHealthChanged(VehicleSaleInfo vehicleSaleInfo, float after, float before)
			{
				if (!this._vehicleSaleInfo.IsBrokenForGui)
				{
					return;
				}
				this.CheckCanExecute();
			}

			public override void Dispose()
			{
				base.Dispose();
				this._vehicleSaleInfo = null;
			}

			protected VehicleSaleInfo _vehicleSaleInfo;
		}

		/// <summary>
		/// Rechecks on money changes, purchase, level changes, card collection and broken-state
		/// changes.
		/// </summary>
		protected class VehicleSaleInfoUpgradeCommand : AbstractCommand
		{
			public VehicleSaleInfoUpgradeCommand(VehicleSaleInfo vehicleSaleInfo)
			{
				this._vehicleSaleInfo = vehicleSaleInfo;
				base.Action = new Action(this._vehicleSaleInfo.Upgrade);
			}

			protected override void SubscribeEvents()
			{
				PlayerManager.Instance.Player.AfterMoneyChanged += new Action<long, long>(this.OnAfterMoneyChanged);
				this._vehicleSaleInfo.Purchased += new EventHandler(this.OnPurchased);
				this._vehicleSaleInfo.Upgradable.LevelChanged += new Action<int>(this.UpgradableOnLevelChanged);
				this._vehicleSaleInfo.Upgradable.CardsCollectedChanged += new Action<int>(this.UpgradableOnCardsCollectedChanged);
				this._vehicleSaleInfo.VehicleBrokenChange += new EventHandler<EventArgs>(this.OnVehicleBrokenChange);
			}

			protected override void UnsubscribeEvents()
			{
				this._vehicleSaleInfo.Upgradable.LevelChanged -= new Action<int>(this.UpgradableOnLevelChanged);
				this._vehicleSaleInfo.Upgradable.CardsCollectedChanged -= new Action<int>(this.UpgradableOnCardsCollectedChanged);
				this._vehicleSaleInfo.Purchased -= new EventHandler(this.OnPurchased);
				PlayerManager.Instance.Player.AfterMoneyChanged -= new Action<long, long>(this.OnAfterMoneyChanged);
				this._vehicleSaleInfo.VehicleBrokenChange -= new EventHandler<EventArgs>(this.OnVehicleBrokenChange);
			}

			/// <summary>
			/// Checks in order: locked, not purchased, broken, already at the maximum level, not
			/// enough cards (reporting remaining against required). It then reports the money still
			/// missing for the next level.
			/// </summary>
			protected override ICommandData InternalCanExecute()
			{
				CardUpgradable<VehicleSaleInfoLevel> upgradable = this._vehicleSaleInfo.Upgradable;
				if (this._vehicleSaleInfo.IsLocked)
				{
					return CommandData.GetData(CommandStatus.VehicleIsLocked);
				}
				if (this._vehicleSaleInfo.IsPurchased == false)
				{
					return CommandData.GetData(CommandStatus.VehicleNotPurchased);
				}
				if (this._vehicleSaleInfo.IsBroken)
				{
					return CommandData.GetData(CommandStatus.VehicleIsBroken);
				}
				if (upgradable.CurrentLevelIndex == upgradable.MaxLevel)
				{
					return CommandData.GetData(CommandStatus.MaxLevelReached);
				}
				if (!this._vehicleSaleInfo.Upgradable.CanUpgrade)
				{
					return new ItemQuantityCommandData(CommandStatus.NotEnoughItems, ItemType.Cards, this._vehicleSaleInfo.Upgradable.RemainToNextLevel, this._vehicleSaleInfo.Upgradable.RequiredToNextLevel);
				}
				// First with a predicate throws InvalidOperationException if the next level lists
				// no Money requirement.
				ItemQuantity itemQuantity = upgradable.NextLevel.Requirements.ItemsForConversion.First((ItemQuantity i) => i.ItemType == ItemType.Money);
				// For example, 500 required with 320 owned reports 180 missing. A surplus is
				// reported as 0.
				long missingMoney = itemQuantity.Quantity - PlayerManager.Instance.Player.Inventory.CountOf(itemQuantity.ItemType);
				return new ItemQuantityCommandData(itemQuantity.ItemType, Math.Max(0L, missingMoney), itemQuantity.Quantity);
			}

			private void OnVehicleBrokenChange(object sender, EventArgs eventArgs)
			{
				this.CheckCanExecute();
			}

			private void OnAfterMoneyChanged(long newMoney, long oldMoney)
			{
				this.CheckCanExecute();
			}

			private void OnPurchased(object sender, EventArgs e)
			{
				this.CheckCanExecute();
			}

			private void UpgradableOnCardsCollectedChanged(int cards)
			{
				this.CheckCanExecute();
			}

			private void UpgradableOnLevelChanged(int level)
			{
				this.CheckCanExecute();
			}

			public override void Dispose()
			{
				base.Dispose();
				this._vehicleSaleInfo = null;
			}

			protected VehicleSaleInfo _vehicleSaleInfo;
		}
	}
}
