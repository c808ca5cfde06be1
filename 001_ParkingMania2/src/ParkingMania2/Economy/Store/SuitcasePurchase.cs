/*
 * Turns a crystal purchase into a store suitcase. Purchase runs the base purchase, then gives the
 * player one Suitcase item and a new Suitcase object built by CreateSuitcase. The expression
 * properties are filled from config through ApplyConfig and are evaluated only when a suitcase is
 * built.
 */
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Store
{
	/// <summary>
	/// Store suitcase bought with crystals: cards from the Store suitcase settings plus money and
	/// repair cards, their counts given by the purchase expressions.
	/// </summary>
	[fsObject]
	public class SuitcasePurchase : GamePurchaseForItems, IConfigurable
	{
		[ConfigData]
		public string MinDistinctCountExpression { get; set; }

		[ConfigData]
		public string MaxDistinctCountExpression { get; set; }

		[ConfigData]
		public string MoneyExpression { get; set; }

		[ConfigData]
		public string RepairCardCountExpression { get; set; }

		[ConfigData]
		public ItemType RepairCardType { get; set; }

		public override PurchaseType PurchaseType
		{
			get { return PurchaseType.Suitcase; }
		}

		public void ApplyConfig(IConfig config)
		{
			config.Update(this);
		}

		protected override void Purchase()
		{
			base.Purchase();

			var player = PlayerManager.Instance.Player;
			player.Inventory.Add(ItemType.Suitcase, 1);
			player.AddSuitcase(CreateSuitcase(AwardType.Purchase));
		}

		/// <summary>
		/// SetParserContext must run first because Evaluate reads _parserContext.
		/// ConfigHelper.LastSuccessConfig must hold a Store entry in SuitcaseInfos. The extra money
		/// and repair cards are counted in cards.Count: 5 generated cards plus both extras give a
		/// suitcase of 7.
		/// </summary>
		public Suitcase CreateSuitcase(AwardType awardType)
		{
			SetParserContext();
			var info = ConfigHelper.LastSuccessConfig.SuitcaseInfos[SuitcaseType.Store];
			var cards = PlayerManager.Instance.Player.CardGenerator.GenerateSuicaseInfoCardList(info, info.CardCount,
				Evaluate(MinDistinctCountExpression), Evaluate(MaxDistinctCountExpression));

			var money = Evaluate(MoneyExpression);
			if (money > 0)
				cards.Add(new ItemsCard(new ItemQuantity(ItemType.Money, money)));

			var repairCards = Evaluate(RepairCardCountExpression);
			if (repairCards > 0)
				cards.Add(new ItemsCard(new ItemQuantity(RepairCardType, repairCards)));

			return new Suitcase(awardType, SuitcaseType.Store, cards, cards.Count, info.FreeCardCount);
		}

		/// <summary>
		/// A null or empty expression gives 0, which leaves out the money or repair card. The
		/// result is cast to int, dropping any fraction, so 2.7 becomes 2.
		/// </summary>
		private int Evaluate(string expression)
		{
			return string.IsNullOrEmpty(expression) ? 0 : (int) ExpressionParser.ParseArithmetic(expression, _parserContext).Evaluate();
		}
	}
}
