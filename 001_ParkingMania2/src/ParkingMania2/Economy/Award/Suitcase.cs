/*
 * Models a suitcase of cards that the player opens one at a time, paying crystals once the free
 * cards are used up. The cards live in a ReactiveProperty, and the opened ones are kept in
 * AppliedCards. The nested ApplyCardCommand exists only between Initialize and Uninitialize; it
 * runs ApplySelectedCard and recomputes whether another card can be opened whenever a card is
 * applied, the free count changes or the player's crystals change. Those recomputed results are
 * passed on through CanApplyCardCanExecuteChanged.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using ParkingMania2.Algorithms.Strings;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Items;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UniRx;

namespace ParkingMania2.Economy.Award
{
	/// <summary>
	/// A suitcase of cards. Up to MaxApplyCardCount cards may be opened (applied): the first
	/// FreeCardCount for free, each further one for crystals (SuitcaseNextCardCostExpression).
	/// The card to open is chosen with SetSelectedCardIndex, then CanApplyCard().Execute().
	/// </summary>
	[fsObject]
	public class Suitcase : AbstractEntity
	{
		/// <summary>
		/// These are the names under which the opened and free counts reach the cost expression.
		/// </summary>
		private const string OpenedCardCountKey = "opened_card_count";
		private const string FreeCardCountKey = "free_card_count";

		private int _freeCardCount;
		/// <summary>
		/// -1 means no card is selected. SelectedCard returns null for any index outside the
		/// current list.
		/// </summary>
		private int _selectedCardIndex = -1;
		private ICommand _applyCardCommand;
		private readonly ParserContext _parserContext = new ParserContext();

		public Suitcase()
		{
			// With an empty list and MaxApplyCardCount 0, the command reports MaxCardApplied
			// straight away, since 0 >= 0.
			Cards = new ReactiveProperty<List<ICard>>(new List<ICard>());
			AppliedCards = new List<ICard>();
		}

		public Suitcase(AwardType awardType, SuitcaseType suitcaseType, List<ICard> cards, int maxApplyCardCount, int freeCardCount) : this()
		{
			AwardType = awardType;
			SuitcaseType = suitcaseType;
			Cards.Value = cards;
			MaxApplyCardCount = maxApplyCardCount;
			// The field is set directly, so FreeCardCountChanged is not raised during
			// construction.
			_freeCardCount = freeCardCount;
		}

		/// <summary>
		/// Arguments are the suitcase and the crystals paid for a card.
		/// </summary>
		public static event Action<Suitcase, ItemQuantity> OnCardPurchased;

		public event Action AppliedCardsChanged;
		public event Action FreeCardCountChanged;
		public event Action<CommandResult> CanApplyCardCanExecuteChanged;

		public ReactiveProperty<List<ICard>> Cards { get; set; }

		public List<ICard> AppliedCards { get; set; }

		public AwardType AwardType { get; set; }

		public SuitcaseType SuitcaseType { get; set; }

		public int MaxApplyCardCount { get; set; }

		public int FreeCardCount
		{
			get { return _freeCardCount; }
			set { SetFreeCardCount(value); }
		}

		public int CardCount
		{
			get { return Cards.Value.Count; }
		}

		public bool IsUsed { get; protected set; }

		public SuitcaseKind SuitcaseKind
		{
			get
			{
				switch (SuitcaseType)
				{
					case SuitcaseType.WheelOfFortune:
						return SuitcaseKind.WheelOfFortune;
					case SuitcaseType.Store:
						// A store suitcase given as ExplorationAward counts as SpecialPacket, and
						// any other store suitcase counts as Store.
						return AwardType == AwardType.ExplorationAward ? SuitcaseKind.SpecialPacket : SuitcaseKind.Store;
					default:
						return SuitcaseKind.Shuffle;
				}
			}
		}

		public ICard SelectedCard
		{
			// The index is checked against the current card count, so replacing Cards.Value can
			// turn an existing selection into null.
			get { return _selectedCardIndex >= 0 && _selectedCardIndex < CardCount ? Cards.Value[_selectedCardIndex] : null; }
		}

		public void SetSelectedCardIndex(int index)
		{
			_selectedCardIndex = index;
		}

		public void SetFreeCardCount(int freeCardCount)
		{
			// The event fires only when the value actually changes. Setting the same count again
			// makes the command recheck nothing.
			if (_freeCardCount != freeCardCount)
			{
				_freeCardCount = freeCardCount;
				if (FreeCardCountChanged != null)
					FreeCardCountChanged();
			}
		}

		public void IncreaseFreeCardCount()
		{
			SetFreeCardCount(_freeCardCount + 1);
		}

		public void Use()
		{
			IsUsed = true;
		}

		/// <summary>
		/// Valid between Initialize and Uninitialize.
		/// </summary>
		public CommandResult CanApplyCard()
		{
			return _applyCardCommand.CanExecute();
		}

		/// <summary>
		/// Crystals the next card costs; 0 while free cards remain.
		/// </summary>
		public long GetNextCardCost()
		{
			// Example with FreeCardCount 2: opening the first and second cards costs 0. For the
			// third, the expression is evaluated with opened_card_count 2 and free_card_count 2,
			// and the cast to long drops any fraction.
			if (AppliedCards.Count < FreeCardCount)
				return 0L;

			_parserContext.AddConstant(OpenedCardCountKey, AppliedCards.Count);
			_parserContext.AddConstant(FreeCardCountKey, FreeCardCount);
			// The price formula comes from the player's city, not from this suitcase.
			var expression = PlayerManager.Instance.Player.City.GlobalVariables.SuitcaseNextCardCostExpression;
			return (long) ExpressionParser.ParseArithmetic(expression, _parserContext).Evaluate();
		}

		protected void ApplySelectedCard()
		{
			var card = SelectedCard;
			// An unselected or already opened card is ignored, and no crystals are taken.
			if (card == null || AppliedCards.Contains(card))
				return;

			// The cost is computed before the card is added, so it uses the count of cards opened
			// before this one.
			var cost = GetNextCardCost();
			if (cost > 0)
			{
				PlayerManager.Instance.Player.Inventory.Remove(ItemType.Crystal, cost);
				// OnCardPurchased is raised only for paid cards, with the crystals taken.
				if (OnCardPurchased != null)
					OnCardPurchased(this, new ItemQuantity(ItemType.Crystal, cost));
			}

			card.Apply();
			// Adding the card also moves GetNextCardCost to the next price. AppliedCardsChanged
			// then makes the command recheck its state.
			AppliedCards.Add(card);
			if (AppliedCardsChanged != null)
				AppliedCardsChanged();
		}

		public override void Register(IEntityContainer container)
		{
			base.Register(container);
			Cards.Value.ForEach(c => c.Register(container));
		}

		public override void Unregister(IEntityContainer container)
		{
			Cards.Value.ForEach(c => c.Unregister(container));
			base.Unregister(container);
		}

		public override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			Cards.Value.ForEach(c => c.Initialize());
			// The command is created after the cards are initialized and is subscribed to at once,
			// so every change to its state reaches listeners of this suitcase.
			_applyCardCommand = new ApplyCardCommand(this);
			_applyCardCommand.CanExecuteChanged += OnApplyCardCanExecuteChanged;
			return true;
		}

		public override bool Uninitialize()
		{
			if (!base.Uninitialize())
				return false;

			// The handler is detached before disposal, and the field is cleared, so CanApplyCard
			// cannot be used after Uninitialize.
			_applyCardCommand.CanExecuteChanged -= OnApplyCardCanExecuteChanged;
			_applyCardCommand.Dispose();
			_applyCardCommand = null;
			Cards.Value.ForEach(c => c.Uninitialize());
			return true;
		}

		private void OnApplyCardCanExecuteChanged(CommandResult commandResult)
		{
			if (CanApplyCardCanExecuteChanged != null)
				CanApplyCardCanExecuteChanged(commandResult);
		}

		protected class ApplyCardCommand : AbstractCommand
		{
			private readonly Suitcase _suitcase;

			/// <summary>
			/// The command's action is this suitcase's ApplySelectedCard, which the nested class
			/// may reach even though the method is protected.
			/// </summary>
			public ApplyCardCommand(Suitcase suitcase) : base(suitcase.ApplySelectedCard)
			{
				_suitcase = suitcase;
			}

			/// <summary>
			/// The command rechecks on three changes: an applied card, a changed free count and a
			/// changed crystal balance.
			/// </summary>
			protected override void SubscribeEvents()
			{
				_suitcase.AppliedCardsChanged += CheckCanExecute;
				_suitcase.FreeCardCountChanged += CheckCanExecute;
				PlayerManager.Instance.Player.AfterCrystalChanged += OnAfterCrystalChanged;
			}

			protected override void UnsubscribeEvents()
			{
				_suitcase.AppliedCardsChanged -= CheckCanExecute;
				_suitcase.FreeCardCountChanged -= CheckCanExecute;
				PlayerManager.Instance.Player.AfterCrystalChanged -= OnAfterCrystalChanged;
			}

			/// <summary>
			/// Ok while free cards remain; past them the crystal price as item data (RequiredOk
			/// or NotEnoughItems); MaxCardApplied once the opening limit is reached.
			/// </summary>
			protected override ICommandData InternalCanExecute()
			{
				// Example: with MaxApplyCardCount 3 and 5 cards, the fourth opening is refused.
				// With only 2 cards, the limit is 2.
				var applied = _suitcase.AppliedCards.Count;
				if (applied >= _suitcase.MaxApplyCardCount || applied >= _suitcase.CardCount)
					return CommandData.GetData(CommandStatus.MaxCardApplied);

				var cost = _suitcase.GetNextCardCost();
				if (cost <= 0)
					return CommandData.Ok;

				var crystals = PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Crystal);
				// Example: for a cost of 10 with 4 crystals, the data holds 6 missing and 10
				// required. With 15 crystals, 0 are missing.
				return new ItemQuantityCommandData(ItemType.Crystal, Math.Max(0L, cost - crystals), cost);
			}

			/// <summary>
			/// The before and after balances are not used. Any crystal change triggers a recheck.
			/// </summary>
			private void OnAfterCrystalChanged(long after, long before)
			{
				CheckCanExecute();
			}
		}
	}
}
