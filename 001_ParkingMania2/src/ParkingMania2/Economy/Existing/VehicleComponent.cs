/*
 * Models one upgradeable category of a car. It starts locked, is opened with Unlock, and is then
 * raised level by level through an upgrade command. The owning car is looked up in the player's
 * garage by CarId, so Initialize must run only once that car is there. Initialize wires the
 * category's and the car's level events, builds the command and computes the first NewCount.
 * Unlock, upgrades, showing and those level events all recompute NewCount from
 * GetPossibleUpgradeCount. A nested command decides whether an upgrade may run and re-checks when
 * level, collected cards or money change.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Core.Abstract;
using UnityEngine;

namespace ParkingMania2.Economy.Existing
{
    [fsObject]
    public class VehicleComponent : AbstractEntity, ILockable, IChangable<EventArgs>, IConfigurable, IShowable
    {
        #region Private fields

        /// <summary>
        /// One context is reused for every read, and FillContext adds all its constants again
        /// before each evaluation of CardSelectProbability.
        /// </summary>
        private readonly ParserContext _parserContext = new ParserContext();
        /// <summary>
        /// Backing value for NewCount; change it only through the property so that NewCountChanged
        /// fires.
        /// </summary>
        private int _newCount;

        #endregion

        #region Public fields

        public VehicleComponentType ComponentType;
        public string CarId;
        public CardUpgradable<UpgradeCategoryLevel> Upgradable;
        /// <summary>
        /// Car level compared with Vehicle.Upgradable.CurrentLevelIndex + 1 in
        /// GetPossibleUpgradeCount to flag a locked category.
        /// </summary>
        public int UnlockLevel;
        /// <summary>
        /// Not serialized; the constructor rebuilds it around a VehicleUpgradeCard that wraps this
        /// component.
        /// </summary>
        [fsIgnore] public CardPurchase CardPurchase;
        /// <summary>
        /// Stored flag behind IsShowed; the IsShowed setter changes it only while the component is
        /// unlocked.
        /// </summary>
        public bool _isShowed;

        #endregion

        #region Constructors

        /// <summary>
        /// Every instance starts locked with an empty upgrade track and its own card purchase; the
        /// two-argument constructor chains here, so it gets the same setup.
        /// </summary>
        public VehicleComponent()
        {
            IsLocked = true;
            Upgradable = new CardUpgradable<UpgradeCategoryLevel>();
            CardPurchase = new CardPurchase(new VehicleUpgradeCard(this));
        }

        public VehicleComponent(
            string carId,
            VehicleComponentType componentType) : this()
        {
            CarId = carId;
            ComponentType = componentType;
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Searches the garage by CarId on every access and yields null when no car matches.
        /// Initialize, FillContext and GetPossibleUpgradeCount all dereference the result.
        /// </summary>
        public VehicleSaleInfo Vehicle
        {
            get
            {
                return PlayerManager.Instance.Player.Garage.VehiclesSaleInfos
                    .FirstOrDefault(v => v.Id.Equals(CarId));
            }
        }
        
        public bool IsLocked { get; set; }

        /// <summary>
        /// Evaluates the city's global probability expression against the constants set by
        /// FillContext, which include the owning car's own CardSelectProbability.
        /// </summary>
        public float CardSelectProbability
        {
            get
            {
                FillContext();

                return ExpressionParser.ParseArithmetic(
                    PlayerManager.Instance.Player.City.GlobalVariables.UpgradeCategoryProbabilityExpression,
                    _parserContext).Evaluate();
            }
        }
        
        /// <summary>
        /// Raises NewCountChanged only when the value really differs, so recomputing the same count
        /// is silent.
        /// </summary>
        public int NewCount
        {
            get { return _newCount; }
            set
            {
                if (_newCount != value)
                {
                    _newCount = value;

                    if (NewCountChanged != null)
                        NewCountChanged(this, _newCount);
                }
            }
        }

        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;

                    if (SelectionChanged != null)
                        SelectionChanged(this, new SingleEventArgs<bool>(_isSelected));
                }
            }
        }

        #endregion

        public event EventHandler Unlocked;
        
        public event Action<CommandResult> CanUpgradeChanged;

        public event Action<VehicleComponent, int> NewCountChanged;
        
        public event EventHandler<SingleEventArgs<bool>> SelectionChanged;

        [fsIgnore] protected ICommand UpgradeCommand;
        protected bool _isSelected;

        public ICommand GetUpgradeCommand()
        {
            return UpgradeCommand;
        }
        
        /// <summary>
        /// Requirements are applied to the inventory before Upgradable.Upgrade runs, while
        /// NextLevel still refers to the level being bought; NewCount is then recomputed for the
        /// new level.
        /// </summary>
        [PublicAPI]
        protected void Upgrade()
        {
            Upgradable.NextLevel.Requirements.Apply(PlayerManager.Instance.Player.Inventory);
            Upgradable.Upgrade();
            NewCount = GetNewCount();
        }
        
        /// <summary>
        /// Returns false and does nothing if already unlocked. Otherwise it clears the lock, raises
        /// Unlocked, and performs the first upgrade at once when the category is still at level
        /// index 0. That upgrade applies the first level's requirements to the inventory.
        /// </summary>
        public bool Unlock()
        {
            if (!IsLocked)
                return false;

            IsLocked = false;

            if (Unlocked != null)
                Unlocked(this, EventArgs.Empty);

            if (Upgradable.CurrentLevelIndex == 0)
                Upgrade();
            
            NewCount = GetNewCount();
            
            return true;
        }

        #region Implementation of IShowable

        public event Action<bool> IsShowedChanged;

        /// <summary>
        /// Ignored while locked. A real change recomputes NewCount first, then raises
        /// IsShowedChanged and the general Changed event.
        /// </summary>
        public virtual bool IsShowed
        {
            get { return _isShowed; }
            set
            {
                if (_isShowed != value && !IsLocked)
                {
                    _isShowed = value;
                    NewCount = GetNewCount();

                    if (IsShowedChanged != null)
                        IsShowedChanged(_isShowed);
                    
                    Change();
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Returns 1 in two cases: the component is unlocked and Upgradable.CanUpgrade holds, or it
        /// is locked while its car is unlocked, can upgrade and has CurrentLevelIndex + 1 equal to
        /// UnlockLevel. Otherwise it returns 0. For example, with UnlockLevel 3 and the car at
        /// index 2 and able to upgrade, a locked category gives 1. Vehicle is read only when the
        /// component is locked.
        /// </summary>
        public virtual int GetPossibleUpgradeCount()
        {
            return (IsLocked || !Upgradable.CanUpgrade) && 
                (
                    !IsLocked || Vehicle.IsLocked
                    || Vehicle.Upgradable.CurrentLevelIndex + 1 != UnlockLevel
                    || !Vehicle.Upgradable.CanUpgrade
                ) ? 0 : 1;
        }
        
        public virtual int GetNewCount()
        {
            return GetPossibleUpgradeCount();
        }
        
        /// <summary>
        /// Delegates to UpgradeCommand, which exists only between Initialize (CreateCommands) and
        /// Uninitialize (DeleteCommands sets it to null).
        /// </summary>
        public CommandResult CanUpgrade()
        {
            return UpgradeCommand.CanExecute();
        }

        #region Implementation of IChangeable

        public event EventHandler<EventArgs> Changed;

        public void Change()
        {
            Change(EventArgs.Empty);
        }

        public void Change(EventArgs args)
        {
            if (Changed != null)
                Changed(this, args);
        }

        #endregion
        
        #region Overrides of AbstractEntity

        /// <summary>
        /// Subscribes to this category's PotentialLevelChanged and to the car's LevelChanged and
        /// PotentialLevelChanged; the handler UpgradableOnLevelChanged is attached to the car's
        /// track. The command is built before NewCount is first computed.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            CardPurchase.Initialize();

            Upgradable.PotentialLevelChanged += UpgradableOnPotentialLevelChanged;
            Vehicle.Upgradable.LevelChanged += UpgradableOnLevelChanged;
            Vehicle.Upgradable.PotentialLevelChanged += VehicleUpgradableOnPotentialLevelChanged;

            CreateCommands();

            NewCount = GetNewCount();

            return true;
        }

        /// <summary>
        /// Undoes Initialize: removes the same three subscriptions in reverse order, then
        /// unsubscribes and disposes the command.
        /// </summary>
        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            CardPurchase.Uninitialize();
            
            Vehicle.Upgradable.PotentialLevelChanged -= VehicleUpgradableOnPotentialLevelChanged;
            Vehicle.Upgradable.LevelChanged -= UpgradableOnLevelChanged;
            Upgradable.PotentialLevelChanged -= UpgradableOnPotentialLevelChanged;

            DeleteCommands();
            
            return true;
        }

        /// <summary>
        /// CardPurchase is registered after this entity and unregistered before it, so the two stay
        /// nested.
        /// </summary>
        public override void Register(IEntityContainer container)
        {
            base.Register(container);

            CardPurchase.Register(container);
        }

        public override void Unregister(IEntityContainer container)
        {
            CardPurchase.Unregister(container);

            base.Unregister(container);
        }

        #endregion

        #region Implementation of IConfigurable

        public void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        #endregion

        /// <summary>
        /// Exposes the car's lock state, probability, start level and potential level, and this
        /// category's lock state, levels, unlock level, remaining cards and total cards summed over
        /// all levels.
        /// </summary>
        private void FillContext()
        {
            _parserContext.AddConstant("vehicle_is_locked", Vehicle.IsLocked);
            _parserContext.AddConstant("vehicle_probability", Vehicle.CardSelectProbability);
            _parserContext.AddConstant("vehicle_start_level", Vehicle.VehicleStartLevel);
            _parserContext.AddConstant("vehicle_potential_level", Vehicle.Upgradable.PotentialLevelIndex);
            
            _parserContext.AddConstant("is_locked", IsLocked);
            _parserContext.AddConstant("category_level", Upgradable.CurrentLevelIndex);
            _parserContext.AddConstant("category_potential_level", Upgradable.PotentialLevelIndex);
            _parserContext.AddConstant("category_unlock_level", UnlockLevel);
            _parserContext.AddConstant("category_cards_remain", Upgradable.CardsRemain);
            _parserContext.AddConstant("category_cards_total", Upgradable.Levels.Sum(l => l.RequiredCards));
        }

        /// <summary>
        /// Virtual so a subclass can supply another command; DeleteCommands must undo whatever is
        /// subscribed here.
        /// </summary>
        protected virtual void CreateCommands()
        {
            UpgradeCommand = new UpgradeCategoryUpgradeCommand(this);
            UpgradeCommand.CanExecuteChanged += UpgradeCommandOnCanExecuteChanged;
        }

        protected virtual void DeleteCommands()
        {
            UpgradeCommand.CanExecuteChanged -= UpgradeCommandOnCanExecuteChanged;
            UpgradeCommand.Dispose();
            UpgradeCommand = null;
        }

        protected void UpgradeCommandOnCanExecuteChanged(CommandResult commandResult)
        {
            if (CanUpgradeChanged != null)
                CanUpgradeChanged(commandResult);
        }

        /// <summary>
        /// When the old potential level equalled the current level, meaning the potential level
        /// moved off the current one, the showed flag is cleared (IsShowed ignores this while
        /// locked).
        /// </summary>
        protected void UpgradableOnPotentialLevelChanged(int newLevel, int oldLevel)
        {
            if (oldLevel == Upgradable.CurrentLevelIndex)
            {
                IsShowed = false;
            }

            NewCount = GetNewCount();
        }

        protected void UpgradableOnLevelChanged(int i)
        {
            NewCount = GetNewCount();
        }

        protected void VehicleUpgradableOnPotentialLevelChanged(int i, int i1)
        {
            NewCount = GetNewCount();
        }

        /// <summary>
        /// Command whose action is the component's Upgrade. It calls CheckCanExecute on level,
        /// collected-card and money changes.
        /// </summary>
        protected class UpgradeCategoryUpgradeCommand : AbstractCommand
        {
            protected VehicleComponent _vehicleComponent;
            
            public UpgradeCategoryUpgradeCommand(VehicleComponent vehicleVehicleComponent)
            {
                _vehicleComponent = vehicleVehicleComponent;
                
                Action = _vehicleComponent.Upgrade;
            }

            protected override void SubscribeEvents()
            {
                _vehicleComponent.Upgradable.LevelChanged += UpgradableOnLevelChanged;
                _vehicleComponent.Upgradable.CardsCollectedChanged += UpgradableOnCardsCollectedChanged;
                PlayerManager.Instance.Player.AfterMoneyChanged += OnPlayerAfterMoneyChanged;
            }

            protected override void UnsubscribeEvents()
            {
                PlayerManager.Instance.Player.AfterMoneyChanged -= OnPlayerAfterMoneyChanged;
                _vehicleComponent.Upgradable.LevelChanged -= UpgradableOnLevelChanged;
                _vehicleComponent.Upgradable.CardsCollectedChanged -= UpgradableOnCardsCollectedChanged;
            }

            /// <summary>
            /// Checks run in a fixed order: locked, max level reached, missing cards (with
            /// remaining and required counts), then money. The money entry comes from the next
            /// level's requirements via First, which throws if none is listed. The shortfall is
            /// clamped at zero: a price of 500 with 320 owned reports 180, and with 600 owned
            /// reports 0.
            /// </summary>
            protected override ICommandData InternalCanExecute()
            {
                var upgradable = _vehicleComponent.Upgradable;

                if (_vehicleComponent.IsLocked)
                    return CommandData.GetData(CommandStatus.VehicleUpgradeCategoryIsLocked);

                if (upgradable.CurrentLevelIndex >= upgradable.MaxLevel)
                    return CommandData.GetData(CommandStatus.MaxLevelReached);
                
                if (!_vehicleComponent.Upgradable.CanUpgrade)
                    return new ItemQuantityCommandData(CommandStatus.NotEnoughItems, ItemType.Cards,
                        _vehicleComponent.Upgradable.RemainToNextLevel, _vehicleComponent.Upgradable.RequiredToNextLevel);
                
                var lackMoney = upgradable.NextLevel.Requirements.ItemsForConversion.First(i => i.ItemType == ItemType.Money);
                var need = lackMoney.Quantity - PlayerManager.Instance.Player.Inventory.CountOf(lackMoney.ItemType);
                return new ItemQuantityCommandData(lackMoney.ItemType, Math.Max(0, need), lackMoney.Quantity);
            }

            private void UpgradableOnCardsCollectedChanged(int cards)
            {
                CheckCanExecute();
            }

            private void UpgradableOnLevelChanged(int level)
            {
                CheckCanExecute();
            }

            private void OnPlayerAfterMoneyChanged(long after, long before)
            {
                CheckCanExecute();
            }

            /// <summary>
            /// Drops the component reference after the base disposal has run.
            /// </summary>
            public override void Dispose()
            {
                base.Dispose();
                
                _vehicleComponent = null;
            }
        }
    }
}
