/*
 * Holds one player's saved and runtime progress: inventory, garage, campaign, city, store, fortune
 * wheel, suitcases, awards and tutorials. Changes to the inventory drive most of the logic here:
 * experience becomes level cards, money is capped, spending is counted and repair kits repair the
 * selected vehicle. The constructor builds a fresh player with zero-quantity entries for every
 * currency, player and card item. Register attaches the player and its children to a container,
 * and Initialize subscribes the handlers and initializes the children. UpdateTime does nothing
 * until Initialize has run. Uninitialize and Unregister undo those steps in roughly the reverse
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using JetBrains.Annotations;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Events;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Missions.Daily;
using ParkingMania2.Economy.Missions.Generation;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Store;
using ParkingMania2.MissionLogic.Campaign;
using UnityEngine;

namespace ParkingMania2.Economy.Existing
{
    /// <summary>
    /// FullSerializer marks this type for serialization; members carrying fsIgnore are runtime-only
    /// and are not written to the save.
    /// </summary>
    [fsObject]
    public class Player : AbstractEntity, IPlayer, IChangable<EventArgs>, IGameEventSource, ParkingMania2.Economy.Config.IConfigurable
    {
        #region Ctor

        /// <summary>
        /// Builds a new player with no money cap, fresh GUIDs for the session and the user, empty
        /// collections, and an inventory seeded from ItemManager.
        /// </summary>
        public Player()
        {
            // long.MaxValue means no cap until UpdateLevel reads a limit from the player level
            // config.
            _moneyLimit = long.MaxValue;

            SessionId = Guid.NewGuid().ToString();
            _afterCardsGrantedChanged = new CustomEvent<ICard, long, long>();
            _afterMissionsPassedChanged = new CustomEvent<long, long>();
            _afterFreerideMissionsPassedChanged = new CustomEvent<long, long>();
            
            Tutorials = new Dictionary<TutorialType, Tutorial>();
            Upgradable = new CardUpgradable<IUpgradeLevel>();

            // Every item of the currency, player and card kinds gets an entry with quantity 0, so
            // counts for those items exist before anything is earned.
            var defaultPlayerProgressionItems =
                new List<ItemKind>
                {
                    ItemKind.Currency,
                    ItemKind.Player,
                    ItemKind.Card
                }.SelectMany(ItemManager.GetItems).Select(type => new ItemQuantity(type, 0)).ToList();

            var inventory = new ItemStorage<ItemQuantity>(defaultPlayerProgressionItems);
            // Turned off so the zero-quantity entries seeded above are not treated as removable
            // when they run empty.
            inventory.RemoveWhenEmpty = false;
            
            Inventory = inventory;
            // The garage is given this player as its owner.
            Garage = new Garage(new List<VehicleSaleInfo>(), this);
            
            Campaign = new Campaign(new List<IMission>());
            City = new City();
            Suitcases = new List<Suitcase>();
            Awards = new List<IAward>();
            GameStore = new GameStore();
            FortuneWheel = new DailyFortuneWheel();
            PlayerDataInfo = new PlayerDataInfo();

            UserId = Guid.NewGuid().ToString();
        }

        #endregion
        #region Props

        public ItemStorage<ItemQuantity> Inventory { get; set; }
        public Campaign Campaign { get; set; }
        public City City { get; set; }
        public Garage Garage { get; set; }
        public GameStore GameStore { get; set; }
        /// <summary>
        /// Level progress is kept as collected cards; experience gained through the inventory is
        /// fed in here by OnInventoryChange.
        /// </summary>
        public CardUpgradable<IUpgradeLevel> Upgradable;
        public PlayerDataInfo PlayerDataInfo { get; set; }
        
        public Dictionary<TutorialType, Tutorial> Tutorials;
        [fsIgnore]
        public Tutorial ActiveTutorial;

        /// <summary>
        /// Backing value for MoneyLimit; it is ignored by the serializer, so it starts unlimited
        /// and is reset on each level-up.
        /// </summary>
        private long _moneyLimit;
        [fsIgnore]
        public long MoneyLimit
        {
            get { return _moneyLimit; }
            set
            {
                // A negative value means no cap, so it is stored as long.MaxValue.
                _moneyLimit = value >= 0 ? value : long.MaxValue;


                // Trims money already held above the new cap; for example, a limit of 5000 with
                // 7200 money removes 2200.
                var excessMoney = Inventory.CountOf(ItemType.Money) - MoneyLimit;
                if (excessMoney > 0)
                {
                    Inventory.Remove(ItemType.Money, excessMoney);
                }
            }
        }
        
        [fsIgnore]
        public CardGenerator CardGenerator;
        /// <summary>
        /// Both timestamps are nullable; a null LastSaveTime makes ElapsedTimeFromLastSave return
        /// 0.
        /// </summary>
        public DateTime? CreationTime { get; set; }
        public DateTime? LastSaveTime { get; set; }
        [fsIgnore]
        public DateTime? ApplicationFocusLoseTime;
        
        /// <summary>
        /// UserId is serialized, so a loaded save replaces the GUID made in the constructor, while
        /// SessionId is ignored and stays new for each run.
        /// </summary>
        public string UserId;
        public string SocialLocalUserName;
        public int SaveVersion = 0;

        [fsIgnore]
        public string SessionId;
        /// <summary>
        /// Reset to 0 on each session enter in UpdateTime, while TotalGameTime keeps growing and is
        /// saved.
        /// </summary>
        [fsIgnore]
        public double SessionTime;
        public double TotalGameTime;

        public decimal RealMoneySpent;
        /// <summary>
        /// Both spent totals grow only in OnInventoryChange, by the size of each decrease of money
        /// or crystals.
        /// </summary>
        public long TotalMoneySpent;
        public long TotalCrystalsSpent;
        public long CardsGranted;
        public long MissionsPassed;

        public long FreerideMissionsPassed;
        public bool IsCheater { get; set; }

        /// <summary>
        /// Номер сессии. Начинается с 1. 
        /// </summary>
        public long SessionNumber;

        /// <summary>
        /// Время прошедшее с последнего сохранения в секундах.
        /// При использовании возможно получение значения равного 0, при случайном пересечении значения последнего сохранения и обновления свойства.
        /// </summary>
        public float ElapsedTimeFromLastSave
        {
            get
            {
                if (LastSaveTime != null)
                {
                    var toDayUtc = DateTime.UtcNow;
                    // Measures against UtcNow, so LastSaveTime is expected in UTC; a save made
                    // 90.5 s ago gives 90.5.
                    return (float)(toDayUtc.Subtract((DateTime) LastSaveTime).TotalMilliseconds/1000);
                }
                else
                {
                    return 0;
                }
            }
        }
        #endregion

        public List<Suitcase> Suitcases{ get; set; }
        public DailyFortuneWheel FortuneWheel { get; set; }
        public List<IAward> Awards { get; set; }

        #region Events

        /// <summary>
        /// Adds count and raises the event with the new total first and the old total second; for
        /// example, 10 and count 3 gives (card, 13, 10). The card may be null.
        /// </summary>
        public void IncrementCardsGranted(ICard card = null, int count = 1)
        {
            CardsGranted += count;
            _afterCardsGrantedChanged.Invoke(card, CardsGranted, CardsGranted - count);
        }

        /// <summary>
        /// Same pattern as IncrementCardsGranted: the new total comes first and the previous total
        /// second.
        /// </summary>
        public void IncrementMissionsPassed(int count = 1)
        {
            MissionsPassed += count;
            _afterMissionsPassedChanged.Invoke(MissionsPassed, MissionsPassed - count);
        }

        public void IncrementFreerideMissionsPassed(int count = 1)
        {
            FreerideMissionsPassed += count;
            _afterFreerideMissionsPassedChanged.Invoke(FreerideMissionsPassed, FreerideMissionsPassed - count);
        }

        /// <summary>
        /// These events are raised from OnInventoryChange with the new quantity first and the old
        /// quantity second.
        /// </summary>
        public event Action<long, long> AfterExperienceChanged;
        public event Action<long, long> AfterMoneyChanged;
        public event Action<long, long> AfterCrystalChanged;
        /// <summary>
        /// Raised by UpdateLevel with the level reached after an upgrade.
        /// </summary>
        public event Action<long> LevelChanged;
        public event Action<long, long> AfterStarChanged;

        public event EventHandler<EventArgs> Changed;

        /// <summary>
        /// These events are backed by CustomEvent objects created in the constructor; add and
        /// remove forward to AddListner and RemoveListner instead of using a delegate field.
        /// </summary>
        private readonly CustomEvent<ICard, long, long> _afterCardsGrantedChanged;
        public event Action<ICard, long, long> CardsGrantedChanged
        {
            add { _afterCardsGrantedChanged.AddListner(value); }
            remove { _afterCardsGrantedChanged.RemoveListner(value); }
        }

        private readonly CustomEvent<long, long> _afterMissionsPassedChanged;
        public event Action<long, long> MissionsPassedChanged
        {
            add { _afterMissionsPassedChanged.AddListner(value); }
            remove { _afterMissionsPassedChanged.RemoveListner(value); }
        }

        private readonly CustomEvent<long, long> _afterFreerideMissionsPassedChanged;
        public event Action<long, long> FreerideMissionsPassedChanged
        {
            add { _afterFreerideMissionsPassedChanged.AddListner(value); }
            remove { _afterFreerideMissionsPassedChanged.RemoveListner(value); }
        }

        public event Action<Suitcase> SuitcaseAdded;
        public event Action<Suitcase> SuitcaseRemoved;
        public event Action<Player, TimeSpan> SessionEnterAfterTimeUpdate;
        public event Action<IAward> AwardAdded;
        public event Action<IAward> AwardRemoved;

        public event Action<TutorialType> TutorialStarted;
        public event Action<TutorialType> TutorialCompleted;

        #endregion

        /// <summary>
        /// Created in Initialize and set back to null in Uninitialize, which is why UpdateTime
        /// checks it for null.
        /// </summary>
        [fsIgnore]
        protected PlayerEventManager _playerEventManager;

        public bool IsInTutorial { get { return ActiveTutorial != null; } }
        /// <summary>
        /// VehicleKind is used as bit flags: a mission matches when its kind shares any bit with
        /// the argument and it is finished.
        /// </summary>
        public bool IsCompleteAnyMission(VehicleKind vehicleKind)
        {
            return Campaign.Missions.Any(m => ((m.VehicleKind & vehicleKind)!= 0) && m.IsFinished);
        }

        public bool IsAttemptAnyMission(VehicleKind vehicleKind)
        {
            // Same flag matching as IsCompleteAnyMission, but it only needs at least one attempt.
            return Campaign.Missions.Any(m => ((m.VehicleKind & vehicleKind) != 0) && m.AttemptCount > 0);
        }

        public uint GetLevel()
        {
            return (uint)Upgradable.CurrentLevelIndex;
        }

        /// <summary>
        /// Returns the level plus the fraction collected toward the next level, capped at 0.99 so
        /// it never shows the next whole level before UpdateLevel upgrades; for example, level 3
        /// with 45 of 50 gives 3.9, and 50 of 50 gives 3.99.
        /// </summary>
        public float GetLevelProgress()
        {
            var level = GetLevel();

            // With no cards left to collect, the bare level is returned.
            if (Upgradable.CardsRemain == 0)
            {
                return level;
            }
            
            return level + Math.Min(((float)Upgradable.CollectedToNextLevel / Upgradable.RequiredToNextLevel), 0.99f);
        }

        /// <summary>
        /// Advances at most one level per call; config falls back to
        /// ConfigHelper.LastSuccessConfig. The money cap comes from the entry whose PlayerLevel
        /// matches the new level, and the suitcase reward comes from the entry at position index
        /// minus one.
        /// </summary>
        public void UpdateLevel(Config.Config config = null)
        {
            if (Upgradable.CanUpgrade)
            {
                Upgradable.Upgrade();

                // Setting MoneyLimit through the property also trims any money above the new cap.
                MoneyLimit = (config ?? ConfigHelper.LastSuccessConfig).player_levels
                    .FirstOrDefault(info => info.PlayerLevel == GetLevel()).MoneyLimit;

                if (LevelChanged != null)
                    LevelChanged(GetLevel());
                
                //Если повысили ранг, но сьюткейса нету, то создаёт его из конфига
                if (Upgradable.CurrentLevelIndex > 0 && Upgradable.CurrentLevelIndex <= (config ?? ConfigHelper.LastSuccessConfig).player_levels.Length)
                {
                    // The bounds check above keeps this read inside the array; for example, level
                    // index 2 reads player_levels[1].
                    var level = (config ?? ConfigHelper.LastSuccessConfig).player_levels[Upgradable.CurrentLevelIndex - 1];
                    if (!level.IsEmptySuitcase)
                    {
                        var award =
                            new SuitcaseAward(AwardType.PlayerLevelUp, level.SuitcaseType, level.SuitcaseVehicleKind,
                                level.SuitcaseConfigurationId);
                        // The suitcase reward goes through AddAward, so it is registered with the
                        // global container and LevelChanged listeners have already run.
                        AddAward(award);
                    }
                }
            }
        }

        /// <summary>
        /// Duplicates are detected by reference, not by Equals; adding the same instance twice
        /// returns false and changes nothing.
        /// </summary>
        public bool AddAward(IAward award)
        {
            if (Awards.FindIndex( aw => ReferenceEquals(aw, award)) < 0)
            {
                // Awards added while the game runs are registered with the global EntityContainer,
                // not with the container passed to Register.
                award.Register(EntityContainer.Instance);
                award.Initialize();
                award.AwardApplied += OnAwardApplied;
                Awards.Add(award);

                if (AwardAdded != null)
                    AwardAdded(award);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Teardown mirrors AddAward in reverse: unsubscribe, notify AwardRemoved, then
        /// uninitialize and unregister, so listeners still see a live award.
        /// </summary>
        public bool RemoveAward(IAward award)
        {
            if (Awards.Remove(award))
            {
                award.AwardApplied -= OnAwardApplied;

                if (AwardRemoved != null)
                    AwardRemoved(award);

                award.Uninitialize();
                award.Unregister(EntityContainer.Instance);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Empty hook that runs whenever any held award raises AwardApplied; subclasses can
        /// override it.
        /// </summary>
        protected virtual void OnAwardApplied([NotNull] IAward award)
        {
        }

        [fsIgnore]
        public long CurrentLuxury { get; protected set; }
        public event Action<float> BonusForLuxuryChanged;
        private float _bonusForLuxury;
        /// <summary>
        /// The event is raised only when the value moves by more than a tiny tolerance, so setting
        /// the same bonus again stays silent.
        /// </summary>
        public float BonusForLuxury
        {
            get { return _bonusForLuxury; }
            set
            {
                if (Math.Abs(value - _bonusForLuxury) > 0.000000001f)
                {
                    _bonusForLuxury = value;
                    if (BonusForLuxuryChanged != null)
                        BonusForLuxuryChanged(_bonusForLuxury);
                }
            }
        }

        /// <summary>
        /// Builds, but does not add, a store suitcase whose cards cover the next step for
        /// requiredCard. A locked vehicle yields the currency needed to buy it; an unlocked vehicle
        /// or upgrade category yields its own cards and item cards for its next level. Returns null
        /// for a null or other card type, a locked category, or an empty result.
        /// </summary>
        public Suitcase CreateSpecialSuitcase(ICard requiredCard = null)
        {
            if (requiredCard == null) return null;

            //Карточки, которые получит пользователь, после открытия чемоданчика
            var cardsFromSuitcase = new List<ICard>();

            if (requiredCard is VehicleCard)
            {
                var vehicleInfo = ((VehicleCard) requiredCard).Vehicle;

                if (vehicleInfo.IsLocked)
                {
                    //Получить деньги и/или кристаллы на открытие машины.
                    var spendingItemCount = vehicleInfo.CardPurchase.SpeindingItemCount();
                    if (spendingItemCount > 0)
                    {
                        cardsFromSuitcase.Add(
                            new ItemsCard(new ItemQuantity(vehicleInfo.CardPurchase.SpendingItemType,
                                spendingItemCount)));
                    }
                }
                else
                {
                    //Получает карточки на прокачку машины
                    var vehicleCardsRemain = Math.Min(vehicleInfo.Upgradable.CardsRemain,
                        vehicleInfo.Upgradable.RequiredToNextLevel);
                    if (vehicleCardsRemain > 0)
                    {
                        cardsFromSuitcase.Add(
                            new VehicleCard(vehicleInfo,
                                vehicleCardsRemain));
                    }

                    //Получает Предметы на прокачку машины.
                    if (vehicleInfo.Upgradable.CurrentLevelIndex < vehicleInfo.Upgradable.MaxLevel)
                    {
                        var vehicleItemCards = vehicleInfo.Upgradable.NextLevel.Requirements.ItemsForConversion
                            .Where(levelRequirementItem => levelRequirementItem.Quantity > 0).Select(
                                (ItemQuantity levelRequirementItem) => (ICard)
                                    new ItemsCard(
                                        levelRequirementItem.Clone())
                            );
                        cardsFromSuitcase.AddRange(vehicleItemCards);
                    }
                }
            }
            else if (requiredCard is VehicleUpgradeCard)
            {
                var vehicleUpgradeCategory = ((VehicleUpgradeCard) requiredCard).UpgradeCategory;

                // A locked category yields no suitcase at all, unlike a locked vehicle, which
                // yields purchase currency.
                if (vehicleUpgradeCategory.IsLocked)
                {
                    return null;
                }

                //Получает карточки на прокачку категории
                var vehicleCardsRemain = Math.Min(vehicleUpgradeCategory.Upgradable.CardsRemain,
                    vehicleUpgradeCategory.Upgradable.RequiredToNextLevel);
                if (vehicleCardsRemain > 0)
                {
                    cardsFromSuitcase.Add(
                        new VehicleUpgradeCard(
                            vehicleUpgradeCategory,
                            vehicleCardsRemain));
                }

                //Получает Предметы на прокачку машины.
                if (vehicleUpgradeCategory.Upgradable.CurrentLevelIndex <
                    vehicleUpgradeCategory.Upgradable.MaxLevel)
                {
                    var vehicleItemCards = vehicleUpgradeCategory.Upgradable.NextLevel.Requirements.ItemsForConversion
                        .Where(levelRequirementItem => levelRequirementItem.Quantity > 0).Select(
                            (ItemQuantity levelRequirementItem) => (ICard)
                                new ItemsCard(
                                    levelRequirementItem.Clone())
                        );
                    cardsFromSuitcase.AddRange(vehicleItemCards);
                }
            }
            else
            {
                return null;
            }

            if (cardsFromSuitcase.Count == 0)
            {
                //Если в чемоданчике пусто - то закрывать не из-за чего 
                return null;
            }

            // The number of generated cards is passed for both count parameters of the suitcase.
            var suitcase = new Economy.Award.Suitcase(AwardType.ExplorationAward, SuitcaseType.Store, cardsFromSuitcase, cardsFromSuitcase.Count, cardsFromSuitcase.Count);
            return suitcase;
        }

        /// <summary>
        /// A special packet whose cards are loaded must hold 2 to 5 cards; for example, 6 cards are
        /// rejected and 3 are accepted. A rejected suitcase takes one Suitcase item from the
        /// inventory, is used up and logged, and is never added.
        /// </summary>
        public void AddSuitcase(Suitcase suitcase)
        {
            if (suitcase.SuitcaseKind == SuitcaseKind.SpecialPacket
                && suitcase.Cards != null   // Check that cartes were initialized
                && (
                    (suitcase.Cards.Value.Count < 2) || (suitcase.Cards.Value.Count > 5)
                )
            )
            {
                Inventory.Remove(ItemType.Suitcase, 1);

                suitcase.Use();
                TorralioLogger.ErrorFormat("Incorrect number of cards in suitcase {0}", suitcase.Id);
                return;
            }

            // Accepted suitcases join the global container and are initialized before
            // SuitcaseAdded listeners run.
            suitcase.Register(EntityContainer.Instance);
            suitcase.Initialize();
            Suitcases.Add(suitcase);

            if (SuitcaseAdded != null)
            {
                SuitcaseAdded(suitcase);
            }
        }

        /// <summary>
        /// Takes one Suitcase item from the inventory, then notifies listeners before
        /// uninitializing and unregistering, so handlers still see a registered suitcase.
        /// </summary>
        public void RemoveSuitcase(Suitcase suitcase)
        {
            Suitcases.Remove(suitcase);
            Inventory.Remove(ItemType.Suitcase, 1);

            if (SuitcaseRemoved != null)
            {
                SuitcaseRemoved(suitcase);
            }

            suitcase.Uninitialize();
            suitcase.Unregister(EntityContainer.Instance);
        }

        /// <summary>
        /// Two players are equal when their Ids are equal; GetHashCode uses the same Id so the two
        /// stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as Player;

            if (item == null)
                return false;

            return Id.Equals(item.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #region IConfigurable

        /// <summary>
        /// The config writes its values into this player through Update.
        /// </summary>
        public void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        #endregion

        #region JobMoneyCounter

        public event Action<DailyMissionElement, DailyMissionElement> JobMoneyCounterChanged;

        [fsIgnore]
        public DailyMissionElement JobMoneyCounter { get; protected set; }

        /// <summary>
        /// Passing the current counter does nothing. A new counter is initialized and registered
        /// before the event fires and the old one is torn down afterwards, so handlers can still
        /// use both; null clears the counter.
        /// </summary>
        public void SetJobMoneyCounter(DailyMissionElement jobMoneyCounter)
        {
            var prevJobMoneyCounter = JobMoneyCounter;
            
            if (prevJobMoneyCounter == jobMoneyCounter)
                return;

            if (jobMoneyCounter != null)
            {
                jobMoneyCounter.Initialize();
                jobMoneyCounter.Register((EntityContainer.Instance));
            }

            JobMoneyCounter = jobMoneyCounter;

            if (JobMoneyCounterChanged != null)
                JobMoneyCounterChanged(jobMoneyCounter, prevJobMoneyCounter);

            if (prevJobMoneyCounter != null)
            {
                prevJobMoneyCounter.Uninitialize();
                prevJobMoneyCounter.Unregister((EntityContainer.Instance));
            }
        }
        #endregion

        /// <summary>
        /// The mission depends on the selected vehicle kind and on the free-ride mission count cast
        /// to int; restart is passed through unchanged.
        /// </summary>
        public IMission GetJobMission(bool restart = false)
        {
            return City.JobMissionContainer.GetMission(Garage.SelectedVehicleInfo.VehicleKind, (int) FreerideMissionsPassed,
                restart);
        }

        public void Change()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        public void Change(EventArgs args)
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        #region OnChangeEvents

        /// <summary>
        /// Tutorial handlers are attached per tutorial in Initialize and forward only the tutorial
        /// type to listeners.
        /// </summary>
        private void OnTutorialCompleted(Tutorial tutorial)
        {
            if (TutorialCompleted != null)
                TutorialCompleted(tutorial.TutorialType);
        }

        private void OnTutorialStarted(Tutorial tutorial)
        {
            if (TutorialStarted != null)
                TutorialStarted(tutorial.TutorialType);
        }

        /// <summary>
        /// Обработчик на любое изменение инвентаря.
        /// </summary>
        private void OnInventoryChange(object sender, ItemQuantityEventArgs e)
        {
            // A missing previous entry counts as quantity 0, so the first appearance of an item
            // counts as a pure gain.
            long before = e.Before != null ? e.Before.Quantity : 0;
            long after = e.After.Quantity;

            switch (e.After.Item.ItemType)
            {
                    case ItemType.Experience:
                    // Only gains turn into level cards, for example 100 to 130 adds 30; losses are
                    // not taken back, and the level rises only when UpdateLevel is called.
                    if (after >= before)
                    {
                        Upgradable.AddCards((int)(after - before));
                    }
                    if (AfterExperienceChanged != null)
                        AfterExperienceChanged(after, before);
                    break;
                case ItemType.Money:
                    // Only decreases count as spending; for example, 500 to 320 adds 180.
                    TotalMoneySpent += Math.Max(0, before - after);
                    if (AfterMoneyChanged != null)
                        AfterMoneyChanged(after, before);

                    //Если добавили денег свыше лимита - удалить.
                    var excessMoney = after - MoneyLimit;
                    if (excessMoney > 0)
                    {
                        Inventory.Remove(ItemType.Money, excessMoney);
                    }

                    break;
                case ItemType.Crystal:
                    // Tracked like money but without any cap.
                    TotalCrystalsSpent += Math.Max(0, before - after);
                    if (AfterCrystalChanged != null)
                        AfterCrystalChanged(after, before);
                    break;
                case ItemType.Star:
                    if (AfterStarChanged != null)
                        AfterStarChanged(after, before);
                    break;
                case ItemType.RepairKit:

                    //Машина поремонтирована пользователем
                    if (before < after)
                    {
                        // Each added repair kit restores 0.1 of the selected vehicle; for example,
                        // 3 new kits call RepairOn(0.3).
                        Garage.SelectedVehicleInfo.RepairOn(0.1f * (after - before));
                    }

                    break;
            }
        }

        #endregion

        #region Luxury

        /// <summary>
        /// Copies the selected vehicle's bonus; the BonusForLuxury setter keeps repeated values
        /// from raising the event again.
        /// </summary>
        public void CalculateBonusForLuxury()
        {
            BonusForLuxury = Garage.SelectedVehicleInfo.BonusForLuxery;
        }

        private void OnVehicleInfoSelectionChanged(VehicleSaleInfo current, VehicleSaleInfo oldInfo)
        {
            CalculateBonusForLuxury();
        }

        private void GarageOnSelectedVehicleChanged(VehicleSaleInfo vehicleSaleInfo, EventArgs eventArgs)
        {
            CalculateBonusForLuxury();
        }
        #endregion
        #region Init

        /// <summary>
        /// The base guard keeps a second call from subscribing twice. Garage.SelectedVehicleInfo
        /// must be set when this runs, because the luxury bonus is computed right away.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            foreach (var tutorial in Tutorials)
            {
                tutorial.Value.Started += OnTutorialStarted;
                tutorial.Value.Completed += OnTutorialCompleted;
            }

            // Subscribed before the inventory initializes, so changes raised during that step are
            // already handled.
            Inventory.Changed += OnInventoryChange;
            Inventory.Initialize();

            Garage.Initialize();
            Campaign.Initialize();
            City.Initialize();
            GameStore.Initialize();
            PlayerDataInfo.Initialize();
            FortuneWheel.Initialize();

            foreach (var sc in Suitcases)
            {
                sc.Initialize();
            }

            Garage.VehicleInfoSelectionChanged += OnVehicleInfoSelectionChanged;
            Garage.SelectedVehicleChanged += GarageOnSelectedVehicleChanged;
            OnVehicleInfoSelectionChanged(Garage.SelectedVehicleInfo, null);

            // The event manager is created only after all children are initialized.
            _playerEventManager = new PlayerEventManager();
            _playerEventManager.Initialize(this);

            // Awards loaded from a save are initialized and re-subscribed here instead of going
            // through AddAward; their registration happens in Register.
            foreach (var award in Awards)
            {
                award.Initialize();
                award.AwardApplied += OnAwardApplied;
            }

            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            foreach (var tutorial in Tutorials)
            {
                tutorial.Value.Started -= OnTutorialStarted;
                tutorial.Value.Completed -= OnTutorialCompleted;
            }

            // Called without a null check, so it relies on Initialize having created the manager.
            _playerEventManager.Uninitialize(this);
            _playerEventManager = null;

            Inventory.Changed -= OnInventoryChange;

            Garage.VehicleInfoSelectionChanged -= OnVehicleInfoSelectionChanged;
            Garage.SelectedVehicleChanged -= GarageOnSelectedVehicleChanged;

            Inventory.Uninitialize();
            Garage.Uninitialize();
            Campaign.Uninitialize();
            City.Uninitialize();
            GameStore.Uninitialize();
            PlayerDataInfo.Uninitialize();
            FortuneWheel.Uninitialize();

            foreach (var sc in Suitcases)
            {
                sc.Uninitialize();
            }

            foreach (var award in Awards)
            {
                award.AwardApplied -= OnAwardApplied;
                award.Uninitialize();
            }

            return true;
        }
        #endregion
        #region Register
        /// <summary>
        /// The player, each child, each suitcase and each award all register in the same container.
        /// </summary>
        public override void Register(IEntityContainer container)
        {
            base.Register(container);

            Inventory.Register(container);
            
            Garage.Register(container);
            GameStore.Register(container);
            City.Register(container);
            Campaign.Register(container);
            PlayerDataInfo.Register(container);
            FortuneWheel.Register(container);

            foreach (var sc in Suitcases)
            {
                sc.Register(container);
            }

            foreach (var award in Awards)
            {
                award.Register(container);
            }
        }

        /// <summary>
        /// Children are unregistered before the base, which is the reverse of Register.
        /// </summary>
        public override void Unregister(IEntityContainer container)
        {
            Inventory.Unregister(container);

            Garage.Unregister(container);
            City.Unregister(container);
            Campaign.Unregister(container);
            GameStore.Unregister(container);
            PlayerDataInfo.Unregister(container);
            FortuneWheel.Unregister(container);

            foreach (var sc in Suitcases)
            {
                sc.Unregister(container);
            }

            foreach (var award in Awards)
            {
                award.Unregister(container);
            }

            base.Unregister(container);
        }
        #endregion

        public void UpdateTime(bool isSessionEnter, float deltaTime)
        {
            // Does nothing until Initialize has run.
            if (!_initialized)
                return;

            // On session enter, deltaTime is the time spent away: SessionTime restarts,
            // SessionNumber rises, and the first session is logged as a new player; for example,
            // 90000 s logs a return on day 1.
            if (isSessionEnter)
            {
                SessionTime = 0;
                SessionNumber++;

                var sessionEnterTimeSpan = TimeSpan.FromSeconds(deltaTime);
                TorralioLogger.LogFormat("Session #{0} enter time update, {1}", SessionNumber, SessionNumber == 1 ? "new player" : string.Format("returned on {0} day ({1})", sessionEnterTimeSpan.Days, sessionEnterTimeSpan));
            }
            else
            {
                SessionTime += deltaTime;
            }
            // Time away passed on session enter is added to TotalGameTime as well.
            TotalGameTime += deltaTime;
          
            if(_playerEventManager != null)
                _playerEventManager.UpdateTime(deltaTime);
            
            City.UpdateTime(deltaTime);
            Garage.UpdateTime(deltaTime);
            GameStore.UpdateTime(deltaTime);
            Campaign.UpdateTime(deltaTime);
            FortuneWheel.UpdateTime(deltaTime);

            // Back after the long inactivity time: the inactive reward becomes the daily award,
            // taking in a daily award not yet applied.
            if (isSessionEnter && deltaTime >= City.GlobalVariables.LongInactivityTime)
            {
                var oldAward = Awards.OfType<ItemsAward>().FirstOrDefault(a => a.AwardType == AwardType.DailyAward);
                var oldRewards = oldAward != null ? oldAward.Items.ToDictionary(i => i.ItemType) : new Dictionary<ItemType, ItemQuantity>();
                var reward = City.GlobalVariables.GetInactiveReward(TimeSpan.FromSeconds(deltaTime), oldRewards);
                if (reward != null)
                {
                    if (oldAward != null)
                        RemoveAward(oldAward);
                    AddAward(new ItemsAward(AwardType.DailyAward, null, new List<ItemQuantity>(oldRewards.Values) { reward }));
                }
            }
            
            // Raised last, so listeners see every subsystem already updated for this session.
            if (SessionEnterAfterTimeUpdate != null && isSessionEnter)
            {
                SessionEnterAfterTimeUpdate(this, TimeSpan.FromSeconds(deltaTime));
            }
        }
    }
}
