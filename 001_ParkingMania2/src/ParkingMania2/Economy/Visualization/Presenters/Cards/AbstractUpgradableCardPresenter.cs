using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Presenters.Cards
{
	/// <summary>
	/// Card of something that levels up with cards (a vehicle or a component): the view follows
	/// the target's card progress, at once when bound and animated on later changes. The progress
	/// counts two units per level: 2 * level plus the share of the next level's cards collected.
	/// The unlock label tells what the collected cards give: the unlock of a locked target, or a
	/// new level of an unlocked one.
	/// </summary>
	public abstract class AbstractUpgradableCardPresenter<TModel, TView> : AbstractCardPresenter<TModel, TView>
		where TModel : ICard
		where TView : IAbstractUpgradableCardView
	{
		protected AbstractUpgradableCardPresenter(TView view) : base(view)
		{
		}

		/// <summary>
		/// The card progress of the card's target.
		/// </summary>
		protected abstract ICardUpgradable Upgradable { get; }

		protected abstract bool IsTargetLocked { get; }

		protected override void SetViewFields(TModel model)
		{
			base.SetViewFields(model);
			SetUpgradableFields(true);
		}

		protected override void SubscribeEvents(TModel model, TView view)
		{
			base.SubscribeEvents(model, view);
			Upgradable.CardsCollectedChanged += OnCardsCollectedChanged;
			Upgradable.LevelChanged += OnLevelChanged;
		}

		protected override void UnsubscribeEvents(TModel model, TView view)
		{
			Upgradable.CardsCollectedChanged -= OnCardsCollectedChanged;
			Upgradable.LevelChanged -= OnLevelChanged;
			base.UnsubscribeEvents(model, view);
		}

		protected void SetUpgradableFields(bool immediate)
		{
			var upgradable = Upgradable;
			_view.SetUnlockLabelState(GetUnlockLabelState());
			_view.SetPotentialLevel(upgradable.PotentialLevelIndex);
			_view.SetCardRemain(upgradable.CardsRemain);
			_view.SetRequiredCardToNextLevel(upgradable.RequiredToNextLevel);
			_view.SetCollectedCardToNextLevel(upgradable.CollectedToNextLevel, immediate);
			_view.SetCollectedCardProgressToNextLevel(GetCardProgress(), immediate);
		}

		/// <summary>
		/// For example level 2 with 3 of 4 cards gives 4.75; at the max level the bar is full.
		/// </summary>
		protected float GetCardProgress()
		{
			var upgradable = Upgradable;
			float share = upgradable.RequiredToNextLevel > 0
				? (float)upgradable.CollectedToNextLevel / upgradable.RequiredToNextLevel
				: 1f;
			return upgradable.CurrentLevelIndex * 2 + share;
		}

		protected UnlockLabelState GetUnlockLabelState()
		{
			if (Upgradable.PotentialLevelIndex <= Upgradable.CurrentLevelIndex)
			{
				return UnlockLabelState.UnlockNone;
			}

			return IsTargetLocked ? UnlockLabelState.Unlocked : UnlockLabelState.LevelUnlocked;
		}

		private void OnCardsCollectedChanged(int cards)
		{
			SetViewField(() => SetUpgradableFields(false));
		}

		private void OnLevelChanged(int level)
		{
			SetViewField(() => SetUpgradableFields(false));
		}
	}
}
