using ParkingMania2.UGUI.Widgets;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Card that levels up by collecting copies: a progress bar of the cards collected toward the
	/// next level (its value counts two units per level, see CardUpgradableProgressBarWidget), the
	/// level the collected cards allow, the cards still missing to the max level and the unlock
	/// label.
	/// </summary>
	public abstract class AbstractUpgradableCardView : AbstractCardView, IAbstractUpgradableCardView
	{
		#region Fields

		[SerializeField]
		protected CardUpgradableProgressBarWidget _cardProgressBarWidget;

		[SerializeField]
		protected TextMeshProUGUI _potentialLevelLabel;

		[SerializeField]
		protected TextMeshProUGUI _cardRemainLabel;

		[SerializeField]
		protected GameObject _levelUnlockedLabel;

		[SerializeField]
		protected GameObject _unlockedLabel;

		#endregion

		#region IAbstractUpgradableCardView

		public void SetUnlockLabelState(UnlockLabelState state)
		{
			_levelUnlockedLabel.SetActive(state == UnlockLabelState.LevelUnlocked);
			_unlockedLabel.SetActive(state == UnlockLabelState.Unlocked);
		}

		public void SetPotentialLevel(int level)
		{
			_potentialLevelLabel.text = level.ToString();
		}

		public void SetCardRemain(int count)
		{
			_cardRemainLabel.text = count.ToString();
		}

		/// <summary>
		/// Immediate sets the count at once; otherwise it counts up (or down) to it.
		/// </summary>
		public void SetCollectedCardToNextLevel(int count, bool immediate)
		{
			if (immediate)
			{
				_cardProgressBarWidget.SetContent(count, count);
			}
			else
			{
				_cardProgressBarWidget.SetContent(count);
			}
		}

		public void SetRequiredCardToNextLevel(int count)
		{
			_cardProgressBarWidget.SetRequiredValue(count);
		}

		public void SetCollectedCardProgressToNextLevel(float cardProgress, bool immediate)
		{
			if (immediate)
			{
				_cardProgressBarWidget.SetProgressContent(cardProgress, cardProgress);
			}
			else
			{
				_cardProgressBarWidget.SetProgressContent(cardProgress);
			}
		}

		#endregion
	}
}
