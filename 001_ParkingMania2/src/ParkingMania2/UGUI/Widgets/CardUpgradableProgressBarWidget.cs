/*
 * Progress bar whose value packs a level and a fill: the integer part halved gives the level
 * label, and the remainder mod 2 gives the fill, which is full when nothing is required.
 */
using TMPro;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
	public class CardUpgradableProgressBarWidget : QuantityProgressBarWidget
	{
		[SerializeField]
		protected TextMeshProUGUI _currentLevelLabel;

		public override void SetRequiredValue(long requiredValue)
		{
			base.SetRequiredValue(requiredValue);
			this.UpdateCurrentProgressBarValue(this.CurrentProgressBarValue);
			this.AnimatorStateSaver.SetBool("IsMax", this.RequiredValue <= 0L);
		}

		protected override float GetProgressBarValueTweenDuration(float oldProgressBarValue, float newProgressBarValue)
		{
			// A jump of 1 lasts ANIMATION_TIME_MAX / 2, but never less than ANIMATION_TIME_MIN.
			return Mathf.Max(ANIMATION_TIME_MIN, Mathf.Abs(newProgressBarValue - oldProgressBarValue) * ANIMATION_TIME_MAX / 2f);
		}

		protected override void UpdateCurrentProgressBarValue(float currentProgressBarValue)
		{
			if (this._currentLevelLabel != null)
			{
				// E.g. 5.5 shows level 2 and fill 1.5, which sets IsCompleted.
				this._currentLevelLabel.text = ((int)currentProgressBarValue / 2).ToString();
			}
			this._progressBar.Value = ((this.RequiredValue > 0L) ? (currentProgressBarValue % 2f) : 1f);
			this.AnimatorStateSaver.SetBool("IsCompleted", this._progressBar.Value >= 1f);
		}
	}
}
