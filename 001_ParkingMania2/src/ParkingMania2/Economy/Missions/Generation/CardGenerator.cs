/*
 * Builds randomized reward card lists (vehicles, vehicle components, visual upgrades, skin colors
 * and money, crystal or repair items) for suitcases and the store, sized by a SuitcaseInfo from
 * ConfigHelper.LastSuccessConfig. One path calls card functions, built from slot descriptions by
 * GetCardGenerator, in turn. The other counts part-card combinations in a reusable table, lets
 * FindConfiguration score mixes of vehicles, parts and visual cards, and fills the winner in
 * CreateResult. Both run inside a retry loop that keeps the attempt whose vehicle copy share best
 * fits the configured range. Generator caches are cleared after each public call, and the weight
 * tables and tuning factors are static.
 */
using ParkingMania2.Algorithms;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ParkingMania2.Economy.Missions.Generation
{
    /// <summary>
    /// ApplyConfig passes this instance to config.Update. The public static factors and the static
    /// Set* methods below are shared by every instance, so a change made through any of them
    /// affects all generators.
    /// </summary>
    public class CardGenerator : IConfigurable
    {
        /// <summary>
        /// Upper bound on how many lists GenerateCardList(info, cardCount, generator) builds before
        /// it settles for the best imperfect one, so the generator runs one to three times per
        /// public call.
        /// </summary>
        public const int MaxAttemptCount = 3;
        /// <summary>
        /// Exponent that FindConfiguration applies to the product of the two chosen vehicles'
        /// weights. At 1 the product is used as is, so weights 2 and 3 give 6, while an exponent of
        /// 2 would give 36.
        /// </summary>
        public static float VehicleProbabilityFactor = 1f;
        /// <summary>
        /// Scales the random multiplier that FindConfiguration applies when the vehicle copy count
        /// is between 1 and the over-limit threshold. It lifts or lowers those scores against the
        /// fixed zero-vehicle and over-limit scores.
        /// </summary>
        public static float VehicleProbabilityRandomFactor = 1f;
        /// <summary>
        /// Penalty for visual card counts away from half of maxDistinct: the score is divided by
        /// this value times the squared distance, with the divisor at least 1. With maxDistinct 6
        /// and visual 1 the divisor is 2 * 2 * 2 = 8; with visual 3 it is 1.
        /// </summary>
        public static float VisualCardCountFactor = 2f;
        /// <summary>
        /// Divides the score of configurations that use two different vehicles, where kind - 1 is
        /// 1. Single-vehicle and no-vehicle configurations are unaffected because Math.Max lifts
        /// their divisor to 1, and at the default 1 it changes nothing.
        /// </summary>
        public static float VehicleCountFactor = 1f;
        /// <summary>
        /// Penalty for vehicle copies above the maximum: the score is multiplied by 1 / (factor *
        /// (excess + 1)). At the default 5, one copy over the limit divides it by 10 and two over
        /// divide it by 15.
        /// </summary>
        public static float VehicleCardCountFactor = 5f;
        /// <summary>
        /// Multiplier for configurations with no vehicle copies at all, so such suitcases stay
        /// possible but score a tenth of their counted ways at the default.
        /// </summary>
        public static float VehicleZeroCardCountFactor = 0.1f;
        /// <summary>
        /// Weights for picking a card type in GenerateCard(info, kind) through
        /// RandomUtil.GetRandomItem. The six defaults add up to 83 rather than 100, and
        /// SetAllCardProbabilities can overwrite or add entries.
        /// </summary>
        private static Dictionary<CardType, float> _allProbabilities = new Dictionary<CardType, float>
        {
            { CardType.Money,         13f },
            { CardType.Crystal,        9f },
            { CardType.Repair,        11f },
            { CardType.Vehicle,       22f },
            { CardType.VehicleUpgrade,22f },
            { CardType.VisualUpgrade, 6f },
        };
        /// <summary>
        /// Weights used by GenerateResourceCard, which backs the "randomresource" slot and the
        /// fallback fill in GenerateCardList. With only these three keys it yields money, crystal
        /// or repair item cards.
        /// </summary>
        private static Dictionary<CardType, float> _resourceProbabilities = new Dictionary<CardType, float>
        {
            { CardType.Money, 26f },
            { CardType.Crystal,   18f },
            { CardType.Repair,    21f },
        };

        /// <summary>
        /// Weights indexed by position: 0 for component cards, 1 for visual upgrades, 2 for skin
        /// colors and 3 for vehicles, as read by GenerateCard and the GenerageRandom* helpers.
        /// Index 3 is read, so the list must keep at least four entries;
        /// SetUpgradeListProbabilities can only lengthen it.
        /// </summary>
        private static List<float> UpgradeProbabilities = new List<float>() { 1f, 1f, 2f, 1f};

        /// <summary>
        /// Each generator yields the candidates of one card family for a SuitcaseInfo and a vehicle
        /// kind. ClearCache resets all of them.
        /// </summary>
        private VehicleGenerator _vehicleGenerator;
        /// <summary>
        /// One instance is handed to the component, upgrade and color generators in the
        /// constructor, so all three work from the same object.
        /// </summary>
        private VehicleGeneratorForUpgrades _vehicleGeneratorForUpgrades;
        private ComponentGenerator _componentGenerator;
        private UpgradeGenerator _upgradeGenerator;
        private UpgradeColorGenerator _upgradeColorGenerator;

        /// <summary>
        /// Each selector wraps the generator of the same family and returns one ICard per call.
        /// Callers such as GenerageRandomCard treat a null return as no card.
        /// </summary>
        private VehicleSelector _vehicleSelector;
        private ComponentSelector _componentSelector;
        private UpgradeSelector _upgradeSelector;
        private UpgradeColorSelector _upgradeColorSelector;

        /// <summary>
        /// One static Random is shared by every instance. It shuffles lists through
        /// OrderBy(Random.Next()) and adds noise to FindConfiguration scores.
        /// </summary>
        private static Random Random = new Random();

        /// <summary>
        /// Generators are created first because every selector, and three of the generators, take
        /// another generator as a constructor argument.
        /// </summary>
        public CardGenerator() 
        {
            _vehicleGenerator = new VehicleGenerator();
            _vehicleGeneratorForUpgrades = new VehicleGeneratorForUpgrades();
            _componentGenerator = new ComponentGenerator(_vehicleGeneratorForUpgrades);
            _upgradeGenerator = new UpgradeGenerator(_vehicleGeneratorForUpgrades);
            _upgradeColorGenerator = new UpgradeColorGenerator(_vehicleGeneratorForUpgrades);

            _vehicleSelector = new VehicleSelector(_vehicleGenerator);
            _componentSelector = new ComponentSelector(_componentGenerator);
            _upgradeSelector = new UpgradeSelector(_upgradeGenerator);
            _upgradeColorSelector = new UpgradeColorSelector(_upgradeColorGenerator);
        }

        /// <summary>
        /// Builds the store offer. It generates a Store suitcase, drops item cards, and fills any
        /// shortfall up to the configured count with one-copy vehicle and component cards that
        /// cannot merge with a card already chosen. Example: CardCount 6 with 4 cards left after
        /// removal takes at most 2 cards from GenerateAllCardsForStore.
        /// </summary>
        public List<ICard> GenerateStoreCardList()
        {
            // Configuration id -1 makes GetSuitcaseInfo try GetSuitcaseInfoById(-1) before falling
            // back to the Store entry. The same lookup is repeated below to read CardCount.
            Suitcase sCase = GenerateSuitcaseByType(AwardType.None, SuitcaseType.Store, VehicleKind.Universal, -1);
            // Money, crystal and repair rewards come back as ItemsCard, so removing those keeps
            // only vehicle and component cards.
            sCase.Cards.Value.RemoveAll(card => card is ItemsCard); // only car cards for store!
            List<ICard> result = sCase.Cards.Value;

            SuitcaseInfo info = GetSuitcaseInfo(SuitcaseType.Store, -1);
            int count = info.CardCount;
            if (result.Count < count)
            {
                // append free cards!
                var possible = GenerateAllCardsForStore(info).Where(card => !result.Any(card.CanMerge));
                // Math.Min and Math.Max keep the number taken between 0 and the number of
                // candidates, so a list already at or above count takes nothing.
                result.AddRange(possible.Take(Math.Max(0, Math.Min(possible.Count(), count - result.Count))));
            }

            // Runs again after the store fill so the generators and selectors start empty on the
            // next call.
            ClearCache();

            // A random sort key mixes the appended store cards in with the generated ones instead
            // of leaving them last.
            return result.OrderBy(c => Random.Next()).ToList();
        }

        /// <summary>
        /// Builds a suitcase through the counting-table path (GenerateSuicaseCardList) and keeps
        /// the best of up to MaxAttemptCount attempts by vehicle share. The caller supplies
        /// cardCount and maxDistinct instead of a slot list.
        /// </summary>
        public List<ICard> GenerateSuicaseInfoCardList(SuitcaseInfo info, int cardCount, int minDistinct, int maxDistinct)
        {
            List<ICard> result = GenerateCardList(info, cardCount, () => GenerateSuicaseCardList(info, cardCount, minDistinct, maxDistinct));
            ClearCache();
            return result;
        }

        public Suitcase GenerateSuitcaseByType(AwardType awardType, SuitcaseType suitcaseType, VehicleKind currentVehicle, int suitcaseConfigurationId = 0)
        {
            // Each slot description becomes one card function. The *_currentkind slots are bound
            // to currentVehicle.
            SuitcaseInfo info = GetSuitcaseInfo(suitcaseType, suitcaseConfigurationId);
            var functions = info.SlotsSplited
                .Select(t => GetCardGenerator(t, currentVehicle))
                .OrderBy(t => Random.Next())
                .ToList();

            int cardCount = info.CardCount;
            // The inner GenerateCardList calls the slot functions round-robin, and the outer one
            // retries it for a better vehicle share.
            List<ICard> cards = GenerateCardList(info, cardCount, () => GenerateCardList(info, cardCount, functions));
            // WheelOfFortune suitcases pass 1 instead of cardCount for this argument;
            // FreeCardCount is passed unchanged.
            return new Suitcase(awardType, suitcaseType, cards, suitcaseType != SuitcaseType.WheelOfFortune ? cardCount : 1, info.FreeCardCount);
        }

        /// <summary>
        /// Merges the given weights into _allProbabilities: listed types are overwritten or added,
        /// and unlisted types keep their old weight. A null dictionary throws from the foreach.
        /// </summary>
        public static void SetAllCardProbabilities(Dictionary<CardType, float> probabilities)
        {
            foreach (var pair in probabilities)
            {
                _allProbabilities[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Same merge rule as SetAllCardProbabilities, applied to the resource weights.
        /// </summary>
        public static void SetResourceCardProbabilities(Dictionary<CardType, float> probabilities)
        {
            foreach (var pair in probabilities)
            {
                _resourceProbabilities[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Copies weights by position and appends any beyond the current length; a shorter input
        /// leaves the tail unchanged. Example: [5, 5] over [1, 1, 2, 1] gives [5, 5, 2, 1]. Null is
        /// ignored.
        /// </summary>
        public static void SetUpgradeListProbabilities(List<float> probabilities)
        {
            if (probabilities == null)
                return;

            for (int i = 0; i < probabilities.Count; i++)
            {
                if (i >= UpgradeProbabilities.Count)
                    UpgradeProbabilities.Add(probabilities[i]);
                else
                    UpgradeProbabilities[i] = probabilities[i];
            }
        }

        /// <summary>
        /// Maps a card type to the matching selector or resource builder. VisualUpgrade picks
        /// between a visual upgrade and a skin color by weights 1 and 2 of UpgradeProbabilities,
        /// and tries the other if the first yields nothing. A type not listed returns null.
        /// </summary>
        private ICard GenerateCard(CardType cardType, SuitcaseInfo info, VehicleKind vehicleKind)
        {
            switch (cardType)
            {
                case CardType.Vehicle:
                    return _vehicleSelector.Generate(info, vehicleKind);
                case CardType.VehicleUpgrade:
                    return _componentSelector.Generate(info, vehicleKind);
                case CardType.VisualUpgrade:
                    var availableForUpgrades = new Dictionary<Func<ICard>, float>();
                    availableForUpgrades.Add(() => _upgradeSelector.Generate(info, vehicleKind), UpgradeProbabilities[1]);
                    availableForUpgrades.Add(() => _upgradeColorSelector.Generate(info, vehicleKind), UpgradeProbabilities[2]);
                    return GenerageRandomCard(availableForUpgrades);
                case CardType.Repair:
                    return GenerageRepairCard(info, vehicleKind);
                case CardType.Money:
                    return GenerageMoneyCard(info, vehicleKind);
                case CardType.Crystal:
                    return GenerageCrystalCard(info, vehicleKind);
            }
            return null;
        }

        /// <summary>
        /// Draws a card type by _allProbabilities and builds it. The result is null when the chosen
        /// family has nothing to offer.
        /// </summary>
        private ICard GenerateCard(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            return GenerateCard(RandomUtil.GetRandomItem(_allProbabilities), info, vehicleKind);
        }

        /// <summary>
        /// Resets all nine generator and selector fields. It is called at the end of each public
        /// entry point and of each retry loop in GenerateCardList.
        /// </summary>
        private void ClearCache()
        {
            _vehicleGenerator.ClearCachle();
            _vehicleGeneratorForUpgrades.ClearCachle();
            _componentGenerator.ClearCachle();
            _upgradeGenerator.ClearCachle();
            _upgradeColorGenerator.ClearCachle();

            _vehicleSelector.ClearCachle();
            _componentSelector.ClearCachle();
            _upgradeSelector.ClearCachle();
            _upgradeColorSelector.ClearCachle();
        }

        #region Generate by type

        /// <summary>
        /// Offers a card for this vehicle only if the vehicle generator lists it for the vehicle's
        /// kind; ToDictionary throws if the generator yields the same vehicle twice. The copy count
        /// is the smaller of the cards the vehicle still accepts and VehicleCardCount, so
        /// CardsRemain 3 with VehicleCardCount 5 gives 3.
        /// </summary>
        private ICard GenerageVehicleCard(SuitcaseInfo info, VehicleSaleInfo vehicle)
        {
            VehicleSaleInfo vsi = _vehicleGenerator.Generate(info, vehicle.VehicleKind).Where(u => u == vehicle).
                ToDictionary(v => v, v => v.CardSelectProbability).GetRandomItem();
            if (vsi == null)
                return null;

            return new VehicleCard(vehicle, (int)Math.Min(vehicle.Upgradable.CardsRemain, info.VehicleCardCount));
        }

        /// <summary>
        /// Picks one of this vehicle's components from the component generator's output, weighted
        /// by CardSelectProbability, and caps copies by CardsRemain and UpgradeCardCount. Returns
        /// null when the generator lists none.
        /// </summary>
        private ICard GenerageUpgradeCard(SuitcaseInfo info, VehicleSaleInfo vehicle)
        {
            VehicleComponent vc = _componentGenerator.Generate(info, vehicle.VehicleKind).Where(u => u.Vehicle == vehicle).
                ToDictionary(v => v, v => v.CardSelectProbability).GetRandomItem();
            if (vc == null)
                return null;

            return new VehicleUpgradeCard(vc, (int)Math.Min(vc.Upgradable.CardsRemain, info.UpgradeCardCount));
        }

        /// <summary>
        /// Same as the vehicle variant, but it filters every Universal candidate by component type,
        /// so the component may belong to any vehicle the generator offers.
        /// </summary>
        private ICard GenerageUpgradeCard(SuitcaseInfo info, VehicleComponentType componentType)
        {
            VehicleComponent vc = _componentGenerator.Generate(info, VehicleKind.Universal).Where(u => u.ComponentType == componentType).
                ToDictionary(v => v, v => v.CardSelectProbability).GetRandomItem();
            if (vc == null)
                return null;

            return new VehicleUpgradeCard(vc, (int)Math.Min(vc.Upgradable.CardsRemain, info.UpgradeCardCount));
        }

        /// <summary>
        /// Picks a visual upgrade from this vehicle's upgrade categories, weighted by
        /// CardSelectProbability. The copy count is left to the one-argument VisualUpgradeCard
        /// constructor.
        /// </summary>
        private ICard GenerageVisualUpgradeCard(SuitcaseInfo info, VehicleSaleInfo vehicle)
        {
            VehicleUpgrade vu = _upgradeGenerator.Generate(info, vehicle.VehicleKind).Where(u => u.UpgradeCategory.Vehicle == vehicle).
                ToDictionary(v => v, v => v.CardSelectProbability).GetRandomItem();
            if (vu == null)
                return null;

            return new VisualUpgradeCard(vu);
        }

        /// <summary>
        /// Picks a visual upgrade of the given type from any vehicle and sets one copy explicitly.
        /// </summary>
        private ICard GenerageVisualUpgradeCard(SuitcaseInfo info, UpgradeType upgradeType)
        {
            VehicleUpgrade vu = _upgradeGenerator.Generate(info, VehicleKind.Universal).Where(u => u.UpgradeType == upgradeType).
                ToDictionary(v => v, v => v.CardSelectProbability).GetRandomItem();
            if (vu == null)
                return null;
            return new VisualUpgradeCard(vu, 1);
        }

        /// <summary>
        /// Picks a skin color of this vehicle. The weight comes from the skin the color belongs to,
        /// so all colors of one skin share a weight.
        /// </summary>
        private ICard GenerageSkinColorCard(SuitcaseInfo info, VehicleSaleInfo vehicle)
        {
            VehicleUpgradeColor uc = _upgradeColorGenerator.Generate(info, vehicle.VehicleKind).Where(u => u.VehicleSkin.UpgradeCategory.Vehicle == vehicle).
                ToDictionary(v => v, v => v.VehicleSkin.CardSelectProbability).GetRandomItem();
            if (uc == null)
                return null;

            return new SkinColorCard(uc);
        }

        /// <summary>
        /// VisualUpgrade gives a visual upgrade card; every other type, including VehicleUpgrade,
        /// gives a component card.
        /// </summary>
        private ICard GenerageUpgradeCard(SuitcaseInfo info, VehicleSaleInfo vehicle, CardType cardType)
        {
            switch (cardType)
            {
                case CardType.VisualUpgrade:
                    return GenerageVisualUpgradeCard(info, vehicle);
                default:
                    return GenerageUpgradeCard(info, vehicle);
            }
        }

        /// <summary>
        /// Kind-based counterpart of the method above, going through the selectors instead of
        /// filtering generator output.
        /// </summary>
        private ICard GenerageUpgradeCard(SuitcaseInfo info, VehicleKind vehicleKind, CardType cardType)
        {
            switch (cardType)
            {
                case CardType.VisualUpgrade:
                    return _upgradeSelector.Generate(info, vehicleKind);
                default:
                    return _componentSelector.Generate(info, vehicleKind);
            }
        }
        #endregion

        #region Random
        /// <summary>
        /// Draws a weighted function, calls it and returns its card. A function that yields null is
        /// removed and the draw repeats, so each option is tried at most once and the caller's
        /// dictionary shrinks. Returns null when all options fail or the draw returns null.
        /// Example: if the component option yields null, it is removed and the next draw is made
        /// from the visual and color options.
        /// </summary>
        private ICard GenerageRandomCard(Dictionary<Func<ICard>, float> available)
        {
            while (available.Count > 0)
            {
                var func = available.GetRandomItem();
                if (func == null)
                    return null;
                var card = func();
                if (card != null)
                    return card;
                available.Remove(func);
            }
            return null;
        }

        /// <summary>
        /// Weighted choice among this vehicle's component, visual upgrade and skin color cards,
        /// using UpgradeProbabilities 0 to 2, with fallback to the others when one is empty.
        /// </summary>
        private ICard GenerageRandomUpgradeCard(SuitcaseInfo info, VehicleSaleInfo vehicle)
        {
            var available = new Dictionary<Func<ICard>, float>();
            available.Add(() => GenerageUpgradeCard(info, vehicle), UpgradeProbabilities[0]); 
            available.Add(() => GenerageVisualUpgradeCard(info, vehicle), UpgradeProbabilities[1]);
            available.Add(() => GenerageSkinColorCard(info, vehicle), UpgradeProbabilities[2]);
            return GenerageRandomCard(available);
        }


        /// <summary>
        /// The same three-way choice made through the selectors for a vehicle kind; it backs the
        /// any_upgrade_* slots.
        /// </summary>
        private ICard GenerageRandomUpgradeCard(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            var available = new Dictionary<Func<ICard>, float>();
            available.Add(() => _componentSelector.Generate(info, vehicleKind), UpgradeProbabilities[0]);
            available.Add(() => _upgradeSelector.Generate(info, vehicleKind), UpgradeProbabilities[1]);
            available.Add(() => _upgradeColorSelector.Generate(info, vehicleKind), UpgradeProbabilities[2]);
            return GenerageRandomCard(available);
        }

        /// <summary>
        /// Chooses only between a visual upgrade and a skin color, using weights 1 and 2; it backs
        /// the visual-or-color slot descriptions.
        /// </summary>
        private ICard GenerageRandomVisualOrColorCard(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            var available = new Dictionary<Func<ICard>, float>();
            available.Add(() => _upgradeSelector.Generate(info, vehicleKind), UpgradeProbabilities[1]);
            available.Add(() => _upgradeColorSelector.Generate(info, vehicleKind), UpgradeProbabilities[2]);
            return GenerageRandomCard(available);
        }

        /// <summary>
        /// Like GenerageRandomUpgradeCard for a vehicle, plus a card for the vehicle itself at
        /// weight 3.
        /// </summary>
        private ICard GenerageRandomAnyCard(SuitcaseInfo info, VehicleSaleInfo vehicle)
        {
            var available = new Dictionary<Func<ICard>, float>();
            available.Add(() => GenerageUpgradeCard(info, vehicle), UpgradeProbabilities[0]);
            available.Add(() => GenerageVisualUpgradeCard(info, vehicle), UpgradeProbabilities[1]);
            available.Add(() => GenerageSkinColorCard(info, vehicle), UpgradeProbabilities[2]);
            available.Add(() => GenerageVehicleCard(info, vehicle), UpgradeProbabilities[3]);
            return GenerageRandomCard(available);
        }

        /// <summary>
        /// Kind-based four-way choice; it backs the "any_currentkind" slot.
        /// </summary>
        private ICard GenerageRandomAnyCard(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            var available = new Dictionary<Func<ICard>, float>();
            available.Add(() => _componentSelector.Generate(info, vehicleKind), UpgradeProbabilities[0]);
            available.Add(() => _upgradeSelector.Generate(info, vehicleKind), UpgradeProbabilities[1]);
            available.Add(() => _upgradeColorSelector.Generate(info, vehicleKind), UpgradeProbabilities[2]);
            available.Add(() => _vehicleSelector.Generate(info, vehicleKind), UpgradeProbabilities[3]);
            return GenerageRandomCard(available);
        }

        /// <summary>
        /// Draws from _resourceProbabilities. GenerateCard handles any type that
        /// SetResourceCardProbabilities adds, not only the three defaults.
        /// </summary>
        private ICard GenerateResourceCard(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            return GenerateCard(RandomUtil.GetRandomItem(_resourceProbabilities), info, vehicleKind);
        }

        #endregion

        private ICard GenerageMoneyCard(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            // One money item card of the amount configured per card for this suitcase.
            return new ItemsCard(new ItemQuantity(ItemType.Money, info.MoneyCountForCard));
        }

        private ICard GenerageCrystalCard(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            // One crystal item card sized by CrystalCountForCard.
            return new ItemsCard(new ItemQuantity(ItemType.Crystal, info.CrystalCountForCard));
        }

        /// <summary>
        /// Converts the configured repair amount into one item of the largest repair tier it
        /// reaches, checking Large, then Middle, then Small. Each tier's threshold and divisor is
        /// MathHelper.Sqr(1 + the tier's enum offset from RepairSmall). The amount is divided by
        /// that value, rounded by Math.Round's default to-even midpoint rule (2.5 gives 2), and
        /// raised to at least 1, so a zero or negative amount still gives one item.
        /// </summary>
        private ICard GenerageRepairCard(SuitcaseInfo info, VehicleKind vehicleKind)
        {
            long repairCtn = info.RepairCountForCard;
            // Досрочный выход т.к. без этого обратная конвертация вызывает проблемы!
            ItemType itemToAdd = ItemType.RepairLarge;
            if (repairCtn >= MathHelper.Sqr(1 + ((int)itemToAdd - (int)ItemType.RepairSmall)))
            {
                repairCtn = (long)Math.Round((double)repairCtn / MathHelper.Sqr(1 + ((int)itemToAdd - (int)ItemType.RepairSmall)));
                return new ItemsCard(new ItemQuantity(itemToAdd, Math.Max(1, repairCtn)));
            }

            itemToAdd = ItemType.RepairMiddle;
            if (repairCtn >= MathHelper.Sqr(1 + ((int)itemToAdd - (int)ItemType.RepairSmall)))
            {
                repairCtn = (long)Math.Round((double)repairCtn / MathHelper.Sqr(1 + ((int)itemToAdd - (int)ItemType.RepairSmall)));
                return new ItemsCard(new ItemQuantity(itemToAdd, Math.Max(1, repairCtn)));
            }

            // Small is reached without a threshold check; its divisor is Sqr(1), and Math.Max
            // still forces at least one item.
            itemToAdd = ItemType.RepairSmall;
            repairCtn = (long)Math.Round((double)repairCtn / MathHelper.Sqr(1 + ((int)itemToAdd - (int)ItemType.RepairSmall)));
            return new ItemsCard(new ItemQuantity(itemToAdd, Math.Max(1, repairCtn)));
        }

        /// <summary>
        /// Fills a list by calling the slot functions round-robin, at most 10 × cardCount calls (40
        /// for 4 cards), so slots that keep returning null end the loop. A specific card in the
        /// info becomes a "vehicle.&lt;id&gt;" or "upgrade.&lt;car&gt;.&lt;component&gt;"
        /// description whose function is inserted first into the caller's list. Shortfalls are
        /// topped up with resource cards, and the list is shuffled on return.
        /// </summary>
        private List<ICard> GenerateCardList(SuitcaseInfo info, int cardCount, List<Func<SuitcaseInfo, ICard>> functions)
        {
            List<ICard> result = new List<ICard>();
            int curFunction = 0;
            /* Поиск карт без уникальности карт. Только общая цена (взвешивание). */
            int ctn = 10 * cardCount;
            int ci;
            if (info.SpecificCardToGenerate != null)
            {
                string specificDescription = null;
                if (info.SpecificCardToGenerate is VehicleCard)
                    specificDescription = "vehicle." + ((VehicleCard)info.SpecificCardToGenerate).Vehicle.Id;
                else if (info.SpecificCardToGenerate is VehicleUpgradeCard)
                    specificDescription = "upgrade." + ((VehicleUpgradeCard)info.SpecificCardToGenerate).UpgradeCategory.CarId + "." + ((VehicleUpgradeCard)info.SpecificCardToGenerate).UpgradeCategory.ComponentType;
                // Any other specific card type leaves the description null and adds no function.
                if (!string.IsNullOrEmpty(specificDescription))
                    functions.Insert(0, GetCardGenerator(specificDescription, VehicleKind.None));
            }
            for (ci = 0; result.Count < cardCount && ci < ctn; ++ci)
            {
                // Needs at least one function: with an empty list and no specific card,
                // functions[0] throws.
                ICard ic = functions[curFunction](info);

                bool must_add = ic != null;
                // With UniqueCardsOnly, a card that can merge with one already taken is dropped.
                // Money item cards are exempt, so several money cards may appear. Dropped cards
                // still use up the call budget.
                if (must_add && info.UniqueCardsOnly && (!(ic is ItemsCard) || ((ItemsCard)ic).ItemQuantity.ItemType != ItemType.Money))
                    foreach (ICard curBase in result)
                        if (curBase.CanMerge(ic))
                        {
                            must_add = false;
                            break;
                        }

                if (must_add)
                    result.Add(ic);

                // Advances even when the card was dropped. With three slots and five cards, the
                // calls go 0, 1, 2, 0, 1 and so on until five cards are kept.
                curFunction = (curFunction + 1) % functions.Count;
            }
            // Fallback fill with resource cards: up to 10 calls per missing card, and no
            // uniqueness check.
            if (result.Count < cardCount)
            {
                Func<SuitcaseInfo, ICard> lastFunc = GetCardGenerator("randomresource", VehicleKind.None);
                ci = 0;
                ctn = 10 * (cardCount - result.Count);
                for (; result.Count < cardCount && ci < ctn; ++ci)
                {
                    ICard ic = lastFunc(info);

                    bool must_add = ic != null;
                    if (must_add)
                        result.Add(ic);
                }
            }
            // Random shuffle so the slot order does not show in the suitcase.
            return result.OrderBy(t => Random.Next()).ToList();
        }

        /// <summary>
        /// Runs the generator up to MaxAttemptCount times. An attempt whose copy total equals
        /// cardCount and whose vehicle copy share lies within the configured percents is returned
        /// at once; otherwise the best attempt so far is kept. The first attempt is always kept, so
        /// the result is a list whenever the generator returns one.
        /// </summary>
        private List<ICard> GenerateCardList(SuitcaseInfo info, int cardCount, Func<List<ICard>> generator)
        {
            int maxVehicleCardsPercent = info.MaxVehicleCardsPercent;
            int minVehicleCardsPercent = info.MinVehicleCardsPercent;

            List<ICard> result = null;
            float delta = 100f;
            bool betterFound = false;

            for (int i = 0; i < MaxAttemptCount; ++i)
            {
                List<ICard> cards = generator();

                // The percent counts copies, not distinct cards: a 2-copy vehicle card among 5
                // copies in total is 40%. A list with no copies gives 0/0, a NaN percent that
                // fails every comparison below.
                var vehiclesCount = cards.Where(c => c is VehicleCard).Sum(c => c.Count);
                var totalCount = cards.Sum(c => c.Count);
                float vehiclesPercent = vehiclesCount * 100f / totalCount;

                bool adequateCount = totalCount == cardCount;

                if (adequateCount && minVehicleCardsPercent <= vehiclesPercent && vehiclesPercent <= maxVehicleCardsPercent)
                {
                    ClearCache();
                    return cards;
                }

                // Distance of the kept list's percent (held in delta, 100 before anything is kept)
                // from the allowed range, and the same for this attempt. A percent inside the
                // range gives a negative value, so it beats any percent outside. Example: with
                // range 20..40, a kept 60 gives 20 and a new 45 gives 5.
                float oldDelta = delta > maxVehicleCardsPercent ? delta - maxVehicleCardsPercent : minVehicleCardsPercent - delta;
                float currDelta = vehiclesPercent > maxVehicleCardsPercent ? vehiclesPercent - maxVehicleCardsPercent : minVehicleCardsPercent - vehiclesPercent;

                // проверка чтобы было не слишком много карт и при этом не слишком много карт машин
                if (result == null || (!betterFound && adequateCount) || (betterFound == adequateCount && vehiclesPercent > 0 && currDelta < oldDelta))
                {
                    // Replaces the kept list when nothing is kept yet, or when the kept list has
                    // the wrong copy total and this one has the right one. It also replaces it
                    // when both share the same copy-total outcome and this one has some vehicles
                    // and lies closer to the range.
                    delta = vehiclesPercent;
                    result = cards;
                    betterFound = adequateCount;
                }
            }

            // No attempt met both conditions, so the kept list is the closest one found.
            ClearCache();

            return result;
        }

        /// <summary>
        /// Collects candidate component cards, each with Count set to all copies the component
        /// still accepts and weighted by CardSelectProbability, plus 100000 for the configured
        /// specific upgrade. Cards are drawn without replacement until the pool is empty, or until
        /// the largest `distinct` counts drawn cover cardCount and at least distinct + 2 cards are
        /// drawn.
        /// </summary>
        private List<ICard> GenerateSuitcasePossibleCards(int cardCount, int distinct, SuitcaseInfo info, VehicleKind vehicleKind)
        {
            List<ICard> result = new List<ICard>();

            Dictionary<ICard, float> all = new Dictionary<ICard, float>();

            _componentGenerator.Generate(info, vehicleKind).
                Where(u => u.Upgradable.CardsRemain > 0 && u.CardSelectProbability > 0f).ToList().ForEach(
                u => all[new VehicleUpgradeCard(u, u.Upgradable.CardsRemain)] =
                u.CardSelectProbability + (info.SpecificCardToGenerate is VehicleUpgradeCard &&
                    u == ((VehicleUpgradeCard)info.SpecificCardToGenerate).UpgradeCategory ? 100000 : 0)
            );

            // maxDD holds the largest counts drawn so far in descending order, and ctnDD holds
            // their sum.
            long[] maxDD = new long[distinct];
            long ctnDD = 0;

            while (all.Count > 0 && (ctnDD < cardCount || result.Count < distinct + 2))
            {
                ICard card = all.GetRandomItem();
                if (card == null)
                    continue;

                result.Add(card);
                all.Remove(card);
                // Inserts the count into the sorted array; the sum gains the new count and loses
                // the one pushed off the end. Example with distinct 2 and counts 3, 5, 1: [3, 0]
                // sum 3, then [5, 3] sum 8, then 1 fits nowhere and the sum stays 8.
                for (int j = 0; j < maxDD.Length; ++j)
                    if (card.Count > maxDD[j])
                    {
                        ctnDD += card.Count - maxDD[maxDD.Length - 1];
                        for (int k = maxDD.Length - 1; k > j; --k)
                            maxDD[k] = maxDD[k - 1];
                        maxDD[j] = card.Count;
                        break;
                    }
            }

            return result;
        }

        /// <summary>
        /// Lists store candidates from the player's garage: vehicles whose kind shares a flag with
        /// Universal, sorted by Luxury and grouped by kind with that order kept. Within each group,
        /// a vehicle is kept when it sits at most DeltaVehicle places after the latest purchased
        /// vehicle at or before it, so vehicles before the first purchase are skipped. Vehicle
        /// cards come first, then component cards, each with one copy.
        /// </summary>
        private List<ICard> GenerateAllCardsForStore(SuitcaseInfo info)
        {
            var sales = PlayerManager.Instance.Player.Garage.VehiclesSaleInfos;
            var possibleVehicles = sales.Where(v => (v.VehicleKind & VehicleKind.Universal) != 0).OrderBy(v => v.StoreVehicleParams.Luxury);
            var groupedByKind = possibleVehicles.GroupBy(vs => vs.VehicleKind);

            int deltaVehicle = info.DeltaVehicle;
            var allVehicles = new List<VehicleSaleInfo>();
            foreach (var grp in groupedByKind)
            {
                int buyedIndex = -1;
                //0-1 для универсальной и какой-то из грузовых + тюнинговая
                int i = 0;
                // Example with DeltaVehicle 1 and a group A (bought), B, C, D (bought), E: A, B, D
                // and E are kept, and C is not because it is two places after A.
                foreach (var vsi in grp)
                {
                    if (vsi.IsPurchased)
                        buyedIndex = i;
                    if ((i - buyedIndex) <= deltaVehicle && buyedIndex != -1)
                        allVehicles.Add(vsi);
                    ++i;
                }
            }

            // Vehicle cards need CardsRemain above zero, while the component cards below only need
            // a MaxLevel above 1.
            List<ICard> cards = new List<ICard>();
            foreach (var vi in allVehicles)
            {
                if (vi.Upgradable.CardsRemain > 0)
                    cards.Add(new VehicleCard(vi, 1));
            }
            foreach (var vi in allVehicles)
            {
                foreach (var c in vi.Components)
                {
                    if (c.Upgradable.MaxLevel > 1)
                        cards.Add(new VehicleUpgradeCard(c, 1));
                }
            }
            return cards;
        }

        /// <summary>
        /// Reused table buffer. It only grows, so after a large request every later call works
        /// inside a larger array.
        /// </summary>
        private long[,,] _waysTable = new long[0, 0, 0];

        /// <summary>
        /// Returns a table of at least len0 × len1 × len2 with that corner zeroed. A big enough
        /// buffer is cleared only inside the requested box, because callers index nothing outside
        /// it. Otherwise a new array, zeroed by the runtime, is sized to the larger of the old and
        /// new length in each dimension.
        /// </summary>
        private long[,,] AllocateWaysTable(int len0, int len1, int len2)
        {
            if (_waysTable.GetLength(0) >= len0 && _waysTable.GetLength(1) >= len1 && _waysTable.GetLength(2) >= len2)
            {
                for (int i = 0; i < len0; ++i)
                    for (int j = 0; j < len1; ++j)
                        for (int k = 0; k < len2; ++k)
                            _waysTable[i, j, k] = 0;
            }
            else
            {
                _waysTable = new long[Math.Max(_waysTable.GetLength(0), len0), Math.Max(_waysTable.GetLength(1), len1), Math.Max(_waysTable.GetLength(2), len2)];
                // Reports 8 bytes per long for the requested box, not the size actually allocated:
                // 11 × 7 × 21 longs log about 0.012 MB.
                TorralioLogger.InfoFormat("Allocated {0} Mb", 8f * len0 * len1 * len2 / 1024f / 1024f);
            }
            return _waysTable;
        }

        /// <summary>
        /// Counting-table path. It gathers a pool of unique visual and color cards, weighted
        /// vehicle candidates in random order (the specific vehicle gets +10000) and candidate part
        /// cards, fills ways, then asks FindConfiguration for the best mix of vehicle copies,
        /// visual cards and distinct part cards. When no mix scores above zero, vehicles join the
        /// part candidates and CreateDefaultResult builds the list instead.
        /// </summary>
        private List<ICard> GenerateSuicaseCardList(SuitcaseInfo info, int cardCount, int minDistinct, int maxDistinct)
        {
            Dictionary<ICard, float> uniqueUpgrades = new Dictionary<ICard, float>();
            _upgradeGenerator.Generate(info, VehicleKind.Universal).ForEach(u =>
            {
                uniqueUpgrades[new VisualUpgradeCard(u)] = u.CardSelectProbability;
            });
            _upgradeColorGenerator.Generate(info, VehicleKind.Universal).ForEach(u =>
            {
                uniqueUpgrades[new SkinColorCard(u)] = u.VehicleSkin.CardSelectProbability;
            });

            var probabilities = _vehicleGenerator.Generate(info, VehicleKind.Universal).Where(
                    v => v.Upgradable.CardsRemain > 0 && v.CardSelectProbability > 0f).Select(v => new KeyValuePair<VehicleCard, float>(
                        new VehicleCard(v, v.Upgradable.CardsRemain), v.CardSelectProbability + (info.SpecificCardToGenerate is VehicleCard &&
                            v == ((VehicleCard)info.SpecificCardToGenerate).Vehicle ? 10000 : 0)
                     ))
                .OrderBy(c => Random.Next())
                .ToList();

            var result = new List<ICard>();
            var possible = GenerateSuitcasePossibleCards(cardCount, maxDistinct, info, VehicleKind.Universal);

            // Dimensions cover copy totals 0..cardCount, distinct counts 0..maxDistinct and
            // candidate prefix lengths 0..possible.Count.
            var ways = AllocateWaysTable(cardCount + 1, maxDistinct + 1, possible.Count + 1);
            /* Используем какую-то из карт уже. Такое ограничение на distinct, который не включает в себя эту карту. */
            ways[0, 0, 0] = 1;
            // Counting table: ways[k, j, i] is the number of ways to take j distinct cards from the
            // first i possible cards so that their copies add up to k, each taken card giving from
            // 1 up to its Count copies. Example: cards with Count 2 and 1 give ways[3, 2, 2] = 1 and
            // ways[2, 1, 2] = 1.
            for (int i = 0; i < possible.Count; ++i)
            {
                // Each cell in column i pushes its count forward to column i + 1: once for
                // skipping card i, and once for each copy count 1..Count of taking it. Cells are
                // read only from column i and written only to i + 1, so the order of the j and k
                // loops does not change the result.
                for (int j = 0; j <= maxDistinct; ++j)
                    for (int k = 0; k <= cardCount; ++k)
                    {
                        if (ways[k, j, i] == 0)
                            continue;
                        ways[k, j, i + 1] += ways[k, j, i];
                        // A full distinct count cannot take another card; it can only skip.
                        if (j == maxDistinct)
                            continue;
                        for (int kk = 1; kk <= possible[i].Count; ++kk)
                        {
                            // kk only grows, so once the total passes cardCount no later kk fits.
                            if (k + kk > cardCount)
                                break;
                            ways[k + kk, j + 1, i + 1] += ways[k, j, i];
                        }
                    }
            }

            CardGenerator.ConfigurationInfo configuration;
            // FindConfiguration reads ways at possible.Count, the full prefix, so each
            // configuration counts ways over all candidate part cards.
            if (!FindConfiguration(cardCount, maxDistinct, possible.Count, info, probabilities, ways, out configuration))
            {
                // Vehicle cards join the part candidates with their full remaining counts for the
                // fallback.
                probabilities.ForEach(v => { possible.Add(v.Key); });
                return CreateDefaultResult(info, cardCount, maxDistinct, possible, uniqueUpgrades);
            }
            return CreateResult(info, cardCount, configuration, possible, ways, result, uniqueUpgrades);
        }

        /// <summary>
        /// Turns a configuration into cards: part cards chosen from ways, then Visual unique cards,
        /// then the vehicle cards, then a pass that swaps single-copy part cards for unique visual
        /// or color cards. Count fields are set on the candidate objects themselves.
        /// </summary>
        private static List<ICard> CreateResult(SuitcaseInfo info, int cardCount, CardGenerator.ConfigurationInfo configuration, List<ICard> possible, long[,,] ways, List<ICard> result, Dictionary<ICard, float> uniqueUpgrades)
        {
            int leftDistinctUpgrades = configuration.DistinctUpgrades;
            // From here cardCount is only the copies left for part cards. This is the same index
            // FindConfiguration used when it read ways.
            cardCount = cardCount - configuration.VehicleCount - configuration.Visual;

            /* Шаг построения копий. Одинаковые карты тоже могут быть! */
            Dictionary<int, float> variants = new Dictionary<int, float>();
            int curPossible = possible.Count;
            // Walks possible from the last card back, choosing how many copies of each to take.
            // The weights are the completions still counted in ways, so every combination counted
            // there is equally likely. FindConfiguration only accepts a configuration whose cell
            // is non-zero, so a completion exists before curPossible passes zero.
            while (leftDistinctUpgrades > 0)
            {
                variants.Clear();
                --curPossible;
                // Key 0 (skip this card) is weighted by the completions that fill everything from
                // earlier cards; key n by those that take n copies here. Example: 3 copies over
                // cards with counts 1 then 2 leave only key 2 weighted, since skipping leaves one
                // card for two slots and one copy leaves 2 copies for the 1-copy card.
                variants[0] = ways[cardCount, leftDistinctUpgrades, curPossible];

                for (int n = 1; n <= cardCount && n <= possible[curPossible].Count; ++n)
                    variants[n] = ways[cardCount - n, leftDistinctUpgrades - 1, curPossible];

                int getCount = variants.GetRandomItem();
                if (getCount > 0)
                {
                    (possible[curPossible] as AbstractCard).Count = getCount;
                    result.Add(possible[curPossible]);

                    cardCount -= getCount;
                    --leftDistinctUpgrades;
                }
            }

            // Each visual slot takes one distinct card from the unique pool, matching the single
            // copy FindConfiguration reserved for it. An empty pool leaves the slot unfilled, so
            // the suitcase comes out shorter.
            for (int i = 0; i < configuration.Visual; ++i)
                if (uniqueUpgrades.Count > 0)
                {
                    var card = uniqueUpgrades.GetRandomItem();
                    result.Add(card);
                    uniqueUpgrades.Remove(card);
                }

            if (configuration.VehicleCount == 1)
            {
                // One vehicle copy uses only First, even when the configuration paired two
                // vehicles.
                configuration.First.Count = 1;
                result.Add(configuration.First);
            }
            else if (configuration.VehicleCount > 1)
            {
                // When i equals j in FindConfiguration, both fields hold the same object, and that
                // vehicle takes all the copies.
                if (configuration.First == configuration.Second)
                {
                    configuration.First.Count = configuration.VehicleCount;
                    result.Add(configuration.First);
                }
                else
                {
                    var first = configuration.First;
                    var second = configuration.Second;
                    // Both cards start with their full remaining counts, and FindConfiguration
                    // caps VehicleCount by their sum, so only trimming is needed. A card at 1
                    // pushes the rest onto the other; otherwise a coin flip removes a copy.
                    // Example: counts 4 and 3 for 5 copies are trimmed twice at random, for
                    // instance to 3 and 2.
                    while (first.Count + second.Count > configuration.VehicleCount)
                        if (first.Count == 1)
                            second.Count = configuration.VehicleCount - 1;
                        else if (second.Count == 1)
                            first.Count = configuration.VehicleCount - 1;
                        else if (Random.NextDouble() < 0.5)
                            first.Count -= 1;
                        else
                            second.Count -= 1;
                    result.Add(first);
                    result.Add(second);
                }
            }

            /* Стремимся к тому, чтобы заменить одиночные карты на разные upgradeв, если их достаточно. */
            for (int i = 0; i < result.Count; ++i)
                if (uniqueUpgrades.Count > 0 && result[i].Count == 1 && result[i] is VehicleUpgradeCard && !result[i].CanMerge(info.SpecificCardToGenerate))
                {
                    // Swaps single-copy component cards for unique visual or color cards while the
                    // pool lasts, but never the card that merges with the configured specific
                    // card.
                    result[i] = uniqueUpgrades.GetRandomItem();
                    uniqueUpgrades.Remove(result[i]);
                }

            return result;
        }

        /// <summary>
        /// Fallback for when no configuration scored. Candidates matching the specific card get
        /// sort key 0, and the rest get a random key. The first maxDistinct cards then receive
        /// copies in order until cardCount is used up, and cards left at zero are dropped. Example:
        /// cardCount 5, maxDistinct 3 and counts 3, 4, 2 become 3, 2, 0, so two cards remain.
        /// </summary>
        private static List<ICard> CreateDefaultResult(SuitcaseInfo info, int cardCount, int maxDistinct, List<ICard> possible, Dictionary<ICard, float> uniqueUpgrades)
        {
            /* На последок - делаем Fallback, т.к. не найдены конфигурации. Более поздние будут лучше, поэтому будем ставить их. */
            int cur = 0;
            possible = possible.OrderBy(p => p.CanMerge(info.SpecificCardToGenerate) ? 0 : Random.Next()).ToList();

            for (int i = 0; i < Math.Min(possible.Count, maxDistinct); ++i)
            {
                int from = cur;
                int cnt = Math.Min(possible[i].Count, cardCount - cur);
                (possible[i] as AbstractCard).Count = cnt;
                cur = from + cnt;
                // Single-copy cards other than the specific one are swapped for unique visual or
                // color cards while the pool lasts.
                if (possible[i].Count == 1 && uniqueUpgrades.Count > 0 && !possible[i].CanMerge(info.SpecificCardToGenerate))
                {
                    possible[i] = uniqueUpgrades.GetRandomItem();
                    uniqueUpgrades.Remove(possible[i]);
                }
            }

            return possible.Take(maxDistinct).Where((ICard card, int i) => card.Count > 0).ToList();
        }

        /// <summary>
        /// Scores every combination that fits cardCount and maxDistinct and keeps the highest. A
        /// combination is a visual count, a vehicle pair (a single vehicle when i equals j), a
        /// total of vehicle copies and a number of distinct part cards. The base score is the
        /// number of ways to fill the remaining copies with that many distinct part cards. Returns
        /// false when nothing scores above zero.
        /// </summary>
        private static bool FindConfiguration(int cardCount, int maxDistinct, int possibleCount, SuitcaseInfo info, List<KeyValuePair<VehicleCard, float>> vehicleProbabilities, long[,,] ways, out ConfigurationInfo configuration)
        {
            int minVehiclesCount = cardCount * info.MinVehicleCardsPercent / 100;
            // Integer division rounds down, so 7 cards at 30% allow 2 vehicle copies before the
            // over-limit penalty applies.
            int maxVehiclesCount = cardCount * info.MaxVehicleCardsPercent / 100;

            float maxVariantValue = -1;
            configuration = new ConfigurationInfo();

            /* Перебор какое число будет карт улучшения и сколько будет вариантов этих улучшений. */
            for (int visual = 0; visual <= maxDistinct; ++visual)
            {
                if (vehicleProbabilities.Count > 0)
                {
                    // j starts at i, so each unordered pair is tried once, and i == j covers a
                    // single vehicle.
                    for (int i = 0; i < vehicleProbabilities.Count; ++i)
                        for (int j = i; j < vehicleProbabilities.Count; ++j)
                        {
                            var vcFirst = vehicleProbabilities[i];
                            var vcSecond = vehicleProbabilities[j];

                            int kind = i != j ? 2 : 1;
                            // Vehicle copies can reach the pair's combined remaining counts,
                            // capped at cardCount so the table index below never goes negative.
                            int maxVehicles = i != j ? vcFirst.Key.Count + vcSecond.Key.Count : vcFirst.Key.Count;
                            maxVehicles = Math.Min(maxVehicles, cardCount);
                            // With a single vehicle the same weight is multiplied by itself, so it
                            // is squared at exponent 1.
                            float vehicleProbabilityValue = (float)Math.Pow(vcFirst.Value * vcSecond.Value, VehicleProbabilityFactor);
                            /* vehicles - суммарное число автомобилей в выборе что количество самих машин индекс = k - vehicles */
                            for (int vehicles = 0; vehicles <= maxVehicles - visual; ++vehicles)
                                /* diff - число различных машин */
                                for (int diff = 0; diff <= maxDistinct - visual - kind; ++diff)
                                {
                                    // Only cells with at least one way to fill the part slots are
                                    // scored. CreateResult relies on this when it walks ways back.
                                    if (ways[cardCount - vehicles - visual, diff, possibleCount] == 0)
                                        continue;
                                    // diff stops at maxDistinct minus the visual and vehicle
                                    // cards, which keeps the total distinct count within
                                    // maxDistinct. Example: cardCount 6, visual 1 and 2 vehicle
                                    // copies start from ways[3, diff, all candidates].
                                    float val = ways[cardCount - vehicles - visual, diff, possibleCount];
                                    val *= vehicleProbabilityValue;
                                    /* Дополняем пониженным коэффициентом вариацию при бесконечном вычислении таких вариантов. */
                                    if (vehicles == 0)
                                        val *= VehicleZeroCardCountFactor;
                                    else if (vehicles > maxVehiclesCount)
                                        val *= 1.0f / (VehicleCardCountFactor * (vehicles - maxVehiclesCount + 1));
                                    else
                                        val *= (float)Random.NextDouble() * VehicleProbabilityRandomFactor;
                                    // значение можно изменить для перевода из расчета на тип в расчет на количество 
                                    val *= 1.0f / Math.Max(1, (VisualCardCountFactor * (maxDistinct / 2 - visual) * (maxDistinct / 2 - visual)));
                                    // kind is 2 only for two vehicles, so only pairs are divided
                                    // by VehicleCountFactor.
                                    val *= 1.0f / Math.Max(1, (VehicleCountFactor * (kind - 1)));

                                    // A score must be strictly greater to win, so among equal
                                    // scores the first one found is kept.
                                    if (val <= maxVariantValue)
                                        continue;
                                    maxVariantValue = val;

                                    // All five fields are overwritten together, so the struct
                                    // always describes one scored cell.
                                    configuration.DistinctUpgrades = diff;
                                    configuration.First = vcFirst.Key;
                                    configuration.Second = vcSecond.Key;
                                    configuration.VehicleCount = vehicles;
                                    configuration.Visual = visual;
                                }
                        }
                }
                else
                {
                    // Without vehicle candidates maxVehicles is 0, and the loop below runs only
                    // for visual 0. Only mixes with no visual cards and no vehicles are scored,
                    // each with the zero-vehicle factor. kind 0 makes the last divisor Math.Max(1,
                    // -VehicleCountFactor), which is 1 for non-negative factors.
                    int kind = 0;
                    int maxVehicles = 0;
                    for (int vehicles = 0; vehicles <= maxVehicles - visual; ++vehicles)
                        for (int diff = 0; diff <= maxDistinct - visual - kind; ++diff)
                        {
                            if (ways[cardCount - vehicles - visual, diff, possibleCount] == 0)
                                continue;
                            float val = ways[cardCount - vehicles - visual, diff, possibleCount];
                            if (vehicles == 0)
                                val *= VehicleZeroCardCountFactor;
                            else if (vehicles > maxVehiclesCount)
                                val *= 1.0f / (VehicleCardCountFactor * (vehicles - maxVehiclesCount + 1));
                            else
                                val *= (float)Random.NextDouble() * VehicleProbabilityRandomFactor;
                            val *= 1.0f / Math.Max(1, (VisualCardCountFactor * (maxDistinct / 2 - visual) * (maxDistinct / 2 - visual)));
                            val *= 1.0f / Math.Max(1, (VehicleCountFactor * (kind - 1)));

                            if (val <= maxVariantValue)
                                continue;
                            maxVariantValue = val;

                            configuration.DistinctUpgrades = diff;
                            configuration.First = null;
                            configuration.Second = null;
                            configuration.VehicleCount = 0;
                            configuration.Visual = visual;
                        }
                }
            }
            // A zero random draw or zero factors can leave a scored cell at 0, which counts as not
            // found.
            return maxVariantValue > 0;
        }

        /// <summary>
        /// Id 0 skips the id lookup. Any other id, including the store's -1, is tried first, and
        /// the suitcase type's entry is used when the lookup finds nothing.
        /// </summary>
        private SuitcaseInfo GetSuitcaseInfo(SuitcaseType suitcaseType, int suitcaseConfigurationId = 0)
        {
            SuitcaseInfo info = null;
            if (suitcaseConfigurationId != 0)
            {
                info = ConfigHelper.LastSuccessConfig.GetSuitcaseInfoById(suitcaseConfigurationId);
            }

            //если способи id не получить конфиг, то засовываем по старому
            if (info == null)
            {
                info = ConfigHelper.LastSuccessConfig.SuitcaseInfos[suitcaseType];
            }
            return info;
        }

        /// <summary>
        /// Turns a slot description into a card function. Exact keywords are matched first,
        /// case-sensitive; otherwise the text is split on ';' or '.' into lower-cased parts. These
        /// are read as vehicle.&lt;id&gt;, upgrade.&lt;id&gt;, visual.&lt;id&gt;,
        /// upgrade.&lt;component type&gt;, visual.&lt;upgrade type&gt;,
        /// upgrade.&lt;id&gt;.&lt;component type&gt; or visual.&lt;id&gt;.&lt;upgrade type&gt;.
        /// Lookups run once here, while the returned functions check remaining cards on each call.
        /// </summary>
        private Func<SuitcaseInfo, ICard> GetCardGenerator(string description, VehicleKind currentVehicle)
        {
            switch (description)
            {
                case "randomcard":
                    return t => GenerateCard(t, VehicleKind.Universal);
                case "randomvehicle":
                    return t => _vehicleSelector.Generate(t, VehicleKind.Universal);
                case "randomupgrade":
                    return t => _componentSelector.Generate(t, VehicleKind.Universal);
                case "randomvisual":
                    return t => _upgradeSelector.Generate(t, VehicleKind.Universal);
                case "randomcolor":
                    return t => _upgradeColorSelector.Generate(t, VehicleKind.Universal);
                case "randomvisualorcolor":
                    return t => GenerageRandomVisualOrColorCard(t, VehicleKind.Universal);
                case "vehicle_currentkind":
                    return t => _vehicleSelector.Generate(t, currentVehicle);
                case "upgrade_currentkind":
                    return t => _componentSelector.Generate(t, currentVehicle);
                case "visual_currentkind":
                    return t => _upgradeSelector.Generate(t, currentVehicle);
                case "color_currentkind":
                    return t => _upgradeColorSelector.Generate(t, currentVehicle);
                case "visual_or_color_currentkind":
                    return t => GenerageRandomVisualOrColorCard(t, currentVehicle);

                case "vehicle_pickup":
                    return t => _vehicleSelector.Generate(t, VehicleKind.Pickup);
                case "upgrade_pickup":
                    return t => _componentSelector.Generate(t, VehicleKind.Pickup);
                case "visual_pickup":
                    return t => _upgradeSelector.Generate(t, VehicleKind.Pickup);
                case "color_pickup":
                    return t => _upgradeColorSelector.Generate(t, VehicleKind.Pickup);
                case "vehicle_lightweight":
                    return t => _vehicleSelector.Generate(t, VehicleKind.LightWeight);
                case "upgrade_lightweight":
                    return t => _componentSelector.Generate(t, VehicleKind.LightWeight);
                case "visual_lightweight":
                    return t => _upgradeSelector.Generate(t, VehicleKind.LightWeight);
                case "color_lightweight":
                    return t => _upgradeColorSelector.Generate(t, VehicleKind.LightWeight);

                case "randomresource":
                    return t => GenerateResourceCard(t, VehicleKind.Universal);
                case "moneycard":
                    return t => GenerageMoneyCard(t, VehicleKind.Universal);
                case "gemcard":
                    return t => GenerageCrystalCard(t, VehicleKind.Universal);
                case "repaircard":
                    return t => GenerageRepairCard(t, VehicleKind.Universal);

                case "any_upgrade_currentkind":
                    return t => GenerageRandomUpgradeCard(t, currentVehicle);
                case "any_upgrade_lightweight":
                    return t => GenerageRandomUpgradeCard(t, VehicleKind.LightWeight);
                case "any_upgrade_pickup":
                    return t => GenerageRandomUpgradeCard(t, VehicleKind.Pickup);
                case "any_currentkind":
                    return t => GenerageRandomAnyCard(t, currentVehicle);
            }

            var playerGarage = PlayerManager.Instance.Player.Garage;

            // Example: "Upgrade;<id>.<component>" gives three parts, "upgrade", the id and the
            // component name, all lower-cased. Empty parts from doubled separators are dropped.
            string[] parts = description.Split(new[] { ';', '.' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t.Trim().ToLowerInvariant()).ToArray();
            if (parts.Length == 2 && "vehicle".Equals(parts[0]))
            {
                var vehicle = playerGarage.GetVehicleById(parts[1]);
                if (vehicle != null)
                {
					// Returns null once the vehicle accepts no more cards; otherwise copies are
					// capped by VehicleCardCount. An id that is not found ends at the random card
					// below.
					return t => vehicle.Upgradable.CardsRemain <= 0 ? null : new VehicleCard(vehicle, (int)Math.Min(vehicle.Upgradable.CardsRemain, t.VehicleCardCount));
                }
            }
            if (parts.Length > 0 && ("upgrade".Equals(parts[0]) || "visual".Equals(parts[0])))
            {
                // A first part other than "upgrade" can only be "visual" here, which gives visual
                // upgrade cards.
                CardType cardType = !"upgrade".Equals(parts[0]) ? CardType.VisualUpgrade : CardType.VehicleUpgrade;
                if (parts.Length == 2)
                {
                    var vehicle = playerGarage.GetVehicleById(parts[1]);
                    if (vehicle != null)
                    {
                        // A known vehicle goes through the generators, so a card appears only if
                        // they currently list something for that vehicle.
                        return t => GenerageUpgradeCard(t, vehicle, cardType);
                    }
                    else
                    {
                        // When the second part is not a vehicle id, it is read as an upgrade type
                        // or a component type name. A None result falls through to the random
                        // card.
                        if (cardType == CardType.VisualUpgrade)
                        {
                            var upgradeType = ParseHelper.ParseUpgradeType(parts[1]);
                            if (upgradeType != UpgradeType.None)
                            {
                                return t => GenerageVisualUpgradeCard(t, upgradeType);
                            }
                        }
                        else
                        {
                            var componentType = ParseHelper.ParseEnumValue(parts[1], VehicleComponentType.None);
                            if (componentType != VehicleComponentType.None)
                            {
                                return t => GenerageUpgradeCard(t, componentType);
                            }
                        }
                    }
                }
                else if (parts.Length == 3)
                {
                    var vehicle = playerGarage.GetVehicleById(parts[1]);
                    if (vehicle != null)
                    {
                        if (cardType == CardType.VisualUpgrade)
                        {
                            var upgradeType = ParseHelper.ParseUpgradeType(parts[2]);
                            var upgradeCategory = vehicle.UpgrageCategories.FirstOrDefault(c => c.UpgradeType == upgradeType);
                            if (upgradeCategory != null)
                            {
								// Null when no upgrade of the category is locked; otherwise a
								// random locked one, reshuffled on every call.
								return t => upgradeCategory.Upgrades.Count(u => u.IsLocked) <= 0 ? null :
									new VisualUpgradeCard(upgradeCategory.Upgrades.OrderBy(u => Random.Next()).First(u => u.IsLocked));
                            }
                        }
                        else
                        {
                            var componentType = ParseHelper.ParseEnumValue(parts[2], VehicleComponentType.None);
                            var component = vehicle.Components.FirstOrDefault(c => c.ComponentType == componentType);
                            if (component != null)
                            {
                                // Null when the component accepts no more cards; otherwise copies
                                // are capped by UpgradeCardCount.
                                return t => component.Upgradable.CardsRemain <= 0 ? null : new VehicleUpgradeCard(component, (int)Math.Min(component.Upgradable.CardsRemain, t.UpgradeCardCount));
                            }
                        }
                    }
                }
            }

            // An unknown description, unknown id or unparsed type gives a random card chosen by
            // _allProbabilities.
            return t => GenerateCard(t, VehicleKind.Universal);
        }

        public void ApplyConfig(IConfig config)
        {
            config.Update(this);
        }

        /// <summary>
        /// The mix that FindConfiguration returns. Visual is the number of unique visual or color
        /// cards, one copy each; VehicleCount is the total vehicle copies, split over First and
        /// Second; DistinctUpgrades is the number of different part cards. First and Second are the
        /// same object when one vehicle was chosen. They point at the candidate VehicleCard
        /// objects, so CreateResult changes their counts in place.
        /// </summary>
        private struct ConfigurationInfo
        {
            public int Visual;
            public VehicleCard First;
            public VehicleCard Second;
            public int VehicleCount;
            public int DistinctUpgrades;
        }
    }
}
