/*
 * Holds one suitcase definition as raw JSON strings and computes its counts and flags by
 * evaluating those strings as arithmetic expressions on every read. Card counts, deltas,
 * percentages and the flags are evaluated against whatever ParserContext holds at read time. The
 * crystal, money, repair and per-card count values are evaluated with no context. Nothing
 * evaluated is cached; only the split slot list is kept.
 */
using System;
using System.Linq;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using UnityEngine;

namespace ParkingMania2.Economy.Config
{
    [fsObject]
    public class SuitcaseInfo
    {
        public string suitcase_type;
        public string configuration_id;
        public string card_count_expr;
        public string free_card_count_expr;
        public string single_card_count_expr;
        public string delta_vehicle_expr;
        public string delta_vehicle_upgrades_expr;
        public string delta_upgrade;
	    public string delta_visual_upgrade;
        public string upgrade_potential_level;
	    public string visual_upgrade_potential_level;
        public string min_vehicle_cards_percent;
        public string max_vehicle_cards_percent;
        public string slots;
        public string crystal_expr;
        public string money_expr;
        public string repair_expr;
        public string vehicle_card_count_expr;
        public string upgrade_card_count_expr;
	    public string unique_cards_only;
	    
        /// <summary>
        /// Lazy cache filled by SlotsSplited on first read and never refreshed.
        /// </summary>
        private string[] slots_splited;

        /// <summary>
        /// This and ParserContext below are excluded from serialization and are set at runtime.
        /// </summary>
        [fsIgnore] public ICard SpecificCardToGenerate { get; set; }

        [fsIgnore] public ParserContext ParserContext;
	    
		// Data

	    public SuitcaseType SuitcaseType { get { return ParseHelper.ParseEnumValue(suitcase_type, SuitcaseType.FreerideMission); } }
	    public string CardCountExpression { get { return card_count_expr; } }
	    /// <summary>
	    /// Missing or non-numeric text gives 0.
	    /// </summary>
	    public int ConfigurationId { get { return ParseHelper.ParseInt(configuration_id); } }
	    public string FreeCardCountExpression { get { return free_card_count_expr; } }
	    public string SingleCardCountExpression { get { return single_card_count_expr; } }
	    public string DeltaVehicleExpression { get { return delta_vehicle_expr; } }
	    public string DeltaVehicleUpgradesExpression { get { return delta_vehicle_upgrades_expr; } }
	    public string DeltaUpgradeExpression { get { return delta_upgrade; } }
		public string DeltaVisualUpgradeExpression { get { return delta_visual_upgrade; } }
	    public string UpgradePotentialLevelExpression { get { return upgrade_potential_level; } }
		public string VisualUpgradePotentialLevelExpression { get { return visual_upgrade_potential_level; } }
	    public string MinVehicleCardsPercentExpression { get { return min_vehicle_cards_percent; } }
	    public string MaxVehicleCardsPercentExpression { get { return max_vehicle_cards_percent; } }
	    public string CrystalExpression { get { return crystal_expr; } }
	    public string MoneyExpression { get { return money_expr; } }
	    public string RepairExpression { get { return repair_expr; } }
	    public string VehicleCardCountExpression { get { return vehicle_card_count_expr; } }
	    public string UpgradeCardCountExpression { get { return upgrade_card_count_expr; } }
	    /// <summary>
	    /// Example: "Wheel, Body," splits to ["wheel", "body"]. The array is cached, so later
	    /// changes to slots are not reflected.
	    /// </summary>
	    public string[] SlotsSplited { get { return slots_splited ?? (slots_splited = (slots ?? string.Empty).Split(new [] {','}, StringSplitOptions.RemoveEmptyEntries).Select(t => t.ToLower().Trim()).ToArray()); } }

	    public int CardCount
	    {
		    // Each read re-parses the expression, so repeated reads pay the parse cost each time
		    // and reflect the ParserContext values current at that moment.
		    get { return (int) ExpressionParser.ParseArithmetic(CardCountExpression, ParserContext).Evaluate(); }
	    }

	    public int FreeCardCount
	    {
		    get { return (int) ExpressionParser.ParseArithmetic(FreeCardCountExpression, ParserContext).Evaluate(); }
	    }

	    public int SingleCardCountCount
	    {
		    get { return (int) ExpressionParser.ParseArithmetic(SingleCardCountExpression, ParserContext).Evaluate(); }
	    }

	    public int DeltaVehicle
	    {
		    get {return (int) ExpressionParser.ParseArithmetic(DeltaVehicleExpression, ParserContext).Evaluate();}
	    }

	    public int DeltaVehicleUpgrades
	    {
		    get {return (int)ExpressionParser.ParseArithmetic(DeltaVehicleUpgradesExpression, ParserContext).Evaluate();}
	    }

	    public int DeltaUpgrade
	    {
		    get {return (int)ExpressionParser.ParseArithmetic(DeltaUpgradeExpression, ParserContext).Evaluate();}
	    }
		
		public int DeltaVisualUpgrade
		{
			get { return (int) ExpressionParser.ParseArithmetic(DeltaVisualUpgradeExpression, ParserContext).Evaluate(); }
		}

	    /// <summary>
	    /// The percentage is returned as a whole number, not divided by 100 as
	    /// ParseHelper.ParsePersent does.
	    /// </summary>
	    public int MinVehicleCardsPercent
	    {
		    get
		    {
			    return (int)ExpressionParser.ParseArithmetic(MinVehicleCardsPercentExpression, ParserContext).Evaluate();
		    }
	    }

	    public int MaxVehicleCardsPercent
	    {
		    get
		    {
			    return (int)ExpressionParser.ParseArithmetic(MaxVehicleCardsPercentExpression, ParserContext).Evaluate();
		    }
	    }

	    public long CrystalCountForCard
	    {
		    get
		    {
			    // Evaluated with a null context, so the value does not depend on ParserContext.
			    return (long)ExpressionParser.ParseArithmetic(CrystalExpression, null).Evaluate();
		    }
	    }

	    public long MoneyCountForCard
	    {
		    get
		    {
			    return (long)ExpressionParser.ParseArithmetic(MoneyExpression, null).Evaluate();
		    }
	    }

	    public long RepairCountForCard
	    {
		    get
		    {
			    return (long)ExpressionParser.ParseArithmetic(RepairExpression, null).Evaluate();
		    }
	    }

	    public long VehicleCardCount
	    {
		    get
		    {
			    // Unlike CardCount, this and UpgradeCardCount are evaluated without a context.
			    return (long)ExpressionParser.ParseArithmetic(VehicleCardCountExpression, null).Evaluate();
		    }
	    }

	    public long UpgradeCardCount
	    {
		    get
		    {
			    return (long)ExpressionParser.ParseArithmetic(UpgradeCardCountExpression, null).Evaluate();
		    }
	    }

	    /// <summary>
	    /// The result is truncated to int before the non-zero test, so an expression evaluating to
	    /// 0.5 counts as false.
	    /// </summary>
	    public bool UpgradePotentialLevel
	    {
		    get
		    {
			    return (int)ExpressionParser.ParseArithmetic(UpgradePotentialLevelExpression, ParserContext).Evaluate() != 0;
		    }
	    }

	    public bool VisualUpgradePotentialLevel
	    {
		    get
		    {
			    return (int)ExpressionParser.ParseArithmetic(VisualUpgradePotentialLevelExpression, ParserContext).Evaluate() != 0;
		    }
	    }

	    public bool UniqueCardsOnly
	    {
		    get
		    {
			    // Reads the field directly; the same truncation rule as the potential-level flags
			    // applies.
			    return (int)ExpressionParser.ParseArithmetic(unique_cards_only, ParserContext).Evaluate() != 0;
		    }
	    }
	}
}
