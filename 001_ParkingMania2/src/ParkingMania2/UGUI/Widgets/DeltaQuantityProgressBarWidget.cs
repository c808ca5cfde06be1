/*
 * Extends the quantity progress bar with a second, "upgrade" quantity and an upgrade fill, each
 * animated by its own reusable tweener with start and complete events. Every public setter funnels
 * into the eight-argument SetContent, taking the parts it leaves alone from the current getters
 * and the last New* targets, so one call can change any subset. Changes play through tweeners
 * whose setters update the label or redraw the bars. Equal old and new values skip the tween but
 * still raise start and complete. UpdateProgressBarValues layers three bars so that the gap
 * between the current fill and the upgrade fill shows as a positive or a negative segment.
 */
using DG.Tweening;
using ParkingMania2.UGUI.Extension;
using System;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
	public class DeltaQuantityProgressBarWidget : QuantityProgressBarWidget
	{
		[SerializeField]
		protected ProgressBar _positiveProgressBar;
		[SerializeField]
		protected ProgressBar _negativeProgressBar;
		/// <summary>
		/// Animates UpgradeValue with a linear ease; it is built in CreateTweeners.
		/// </summary>
		protected Tweener _upgradeValueTweener;
		protected long _upgradeValue;
		private Tweener _upgradeProgressBarValueTweener;
		private float _upgradeProgressBarValue;
		/// <summary>
		/// Raised around each change of the upgrade value and of the upgrade fill, whether it is
		/// animated or applied at once.
		/// </summary>
		public event Action ChangeUpgradeValueStart;
		public event Action ChangeUpgradeValueComplete;
		public event Action ChangeUpgradeProgressValueStart;
		public event Action ChangeUpgradeProgressValueComplete;
		/// <summary>
		/// Targets from the last SetContent. Overloads that leave a part alone pass NewUpgradeValue
		/// or NewUpgradeProgressBarValue back in, so the earlier target is kept.
		/// </summary>
		protected long OldUpgradeValue
		{
			get;
			set;
		}
		protected long NewUpgradeValue
		{
			get;
			set;
		}
		protected float OldUpgradeProgressBarValue
		{
			get;
			set;
		}
		protected float NewUpgradeProgressBarValue
		{
			get;
			set;
		}
		public override bool IsPlaying
		{
			get
			{
				return base.IsPlaying
					|| (this._upgradeValueTweener != null && this._upgradeValueTweener.IsPlaying())
					|| (this._upgradeProgressBarValueTweener != null && this._upgradeProgressBarValueTweener.IsPlaying());
			}
		}
		/// <summary>
		/// True only when the base is complete and each upgrade tweener is either absent or
		/// finished.
		/// </summary>
		public override bool IsComplete
		{
			get
			{
				return base.IsComplete
					&& (this._upgradeValueTweener == null || this._upgradeValueTweener.IsComplete())
					&& (this._upgradeProgressBarValueTweener == null || this._upgradeProgressBarValueTweener.IsComplete());
			}
		}
		/// <summary>
		/// The setter ignores equal values, so DoUpgradeValueChanged and the label update run only
		/// on a real change.
		/// </summary>
		protected long UpgradeValue
		{
			get
			{
				return this._upgradeValue;
			}
			set
			{
				if (this._upgradeValue != value)
				{
					long oldValue = this._upgradeValue;
					long num = value;
					this._upgradeValue = num;
					this.DoUpgradeValueChanged(num, oldValue);
				}
			}
		}
		protected float UpgradeProgressBarValue
		{
			get
			{
				return this._upgradeProgressBarValue;
			}
			set
			{
				// 1.401298E-45f equals float.Epsilon, so almost any nonzero difference counts as a
				// change.
				if (Math.Abs(this._upgradeProgressBarValue - value) > 1.401298E-45f)
				{
					float oldValue = this._upgradeProgressBarValue;
					float num = value;
					this._upgradeProgressBarValue = num;
					this.DoUpgradeProgressBarValueChanged(num, oldValue);
				}
			}
		}
		/// <summary>
		/// Running upgrade tweeners are forced to their end values when the widget is disabled.
		/// </summary>
		protected override void OnDisable()
		{
			base.OnDisable();
			if (this._upgradeValueTweener != null && this._upgradeValueTweener.IsPlaying())
			{
				this._upgradeValueTweener.Complete();
			}
			if (this._upgradeProgressBarValueTweener != null && this._upgradeProgressBarValueTweener.IsPlaying())
			{
				this._upgradeProgressBarValueTweener.Complete();
			}
		}
		/// <summary>
		/// The old value comes from GetCurrentValue, the value shown now, so a new target continues
		/// from wherever a running animation has reached.
		/// </summary>
		public override void SetContent(long newValue)
		{
			this.SetContent(this.GetCurrentValue(), newValue, this.GetCurrentProgressBarValue(), this.NewProgressBarValue, this.GetUpgradeValue(), this.NewUpgradeValue, this.GetUpgradeProgressBarValue(), this.NewUpgradeProgressBarValue);
		}
		public override void SetContent(long oldValue, long newValue)
		{
			this.SetContent(oldValue, newValue, this.GetCurrentProgressBarValue(), this.NewProgressBarValue, this.GetUpgradeValue(), this.NewUpgradeValue, this.GetUpgradeProgressBarValue(), this.NewUpgradeProgressBarValue);
		}
		public override void SetProgressContent(float newProgressValue)
		{
			this.SetContent(this.GetCurrentValue(), this.NewValue, this.GetCurrentProgressBarValue(), newProgressValue, this.GetUpgradeValue(), this.NewUpgradeValue, this.GetUpgradeProgressBarValue(), this.NewUpgradeProgressBarValue);
		}
		public override void SetProgressContent(float oldProgressValue, float newProgressValue)
		{
			this.SetContent(this.GetCurrentValue(), this.NewValue, oldProgressValue, newProgressValue, this.GetUpgradeValue(), this.NewUpgradeValue, this.GetUpgradeProgressBarValue(), this.NewUpgradeProgressBarValue);
		}
		public virtual void SetUpgradeContent(long newUpgradeValue)
		{
			this.SetContent(this.GetCurrentValue(), this.NewValue, this.GetCurrentProgressBarValue(), this.NewProgressBarValue, this.GetUpgradeValue(), newUpgradeValue, this.GetUpgradeProgressBarValue(), this.NewUpgradeProgressBarValue);
		}
		public virtual void SetUpgradeContent(long oldUpgradeValue, long newUpgradeValue)
		{
			this.SetContent(this.GetCurrentValue(), this.NewValue, this.GetCurrentProgressBarValue(), this.NewProgressBarValue, oldUpgradeValue, newUpgradeValue, this.GetUpgradeProgressBarValue(), this.NewUpgradeProgressBarValue);
		}
		public virtual void SetUpgradeProgressContent(float newUpgradeProgressValue)
		{
			this.SetContent(this.GetCurrentValue(), this.NewValue, this.GetCurrentProgressBarValue(), this.NewProgressBarValue, this.GetUpgradeValue(), this.NewUpgradeValue, this.GetUpgradeProgressBarValue(), newUpgradeProgressValue);
		}
		public virtual void SetUpgradeProgressContent(float oldUpgradeProgressValue, float newUpgradeProgressValue)
		{
			this.SetContent(this.GetCurrentValue(), this.NewValue, this.GetCurrentProgressBarValue(), this.NewProgressBarValue, this.GetUpgradeValue(), this.NewUpgradeValue, oldUpgradeProgressValue, newUpgradeProgressValue);
		}
		/// <summary>
		/// The main value and fill go to the base first. Then the upgrade value and the upgrade
		/// fill each store their pair and pause their tweener. Next each either retargets and plays
		/// the tweener or, on equal values, raises start, sets the value and raises complete at
		/// once, so listeners see the same events either way.
		/// </summary>
		public virtual void SetContent(long oldValue, long newValue, float oldProgressBarValue, float newProgressBarValue, long oldUpgradeValue, long newUpgradeValue, float oldUpgradeProgressBarValue, float newUpgradeProgressBarValue)
		{
			base.SetContent(oldValue, newValue, oldProgressBarValue, newProgressBarValue);
			this.OldUpgradeValue = oldUpgradeValue;
			this.NewUpgradeValue = newUpgradeValue;
			this._upgradeValueTweener.Pause<Tweener>();
			if (oldUpgradeValue != newUpgradeValue)
			{
				// ChangeValues replaces both endpoints and the duration, reusing the base duration
				// rule for the main value.
				this._upgradeValueTweener.ChangeValues(oldUpgradeValue, newUpgradeValue, this.GetCurrentValueTweenDuration(oldUpgradeValue, newUpgradeValue)).Play<Tweener>();
			}
			else
			{
				this.DoChangeUpgradeValueStart();
				this.SetUpgradeValue(newUpgradeValue);
				this.DoChangeUpgradeValueComplete();
			}
			this.OldUpgradeProgressBarValue = oldUpgradeProgressBarValue;
			this.NewUpgradeProgressBarValue = newUpgradeProgressBarValue;
			this._upgradeProgressBarValueTweener.Pause<Tweener>();
			// Same float.Epsilon threshold as the UpgradeProgressBarValue setter.
			if (Math.Abs(oldUpgradeProgressBarValue - newUpgradeProgressBarValue) > 1.401298E-45f)
			{
				this._upgradeProgressBarValueTweener.ChangeValues(oldUpgradeProgressBarValue, newUpgradeProgressBarValue, this.GetProgressBarValueTweenDuration(oldUpgradeProgressBarValue, newUpgradeProgressBarValue)).Play<Tweener>();
				// The return skips the immediate path below; the events then come from the
				// tweener's OnStart and OnComplete.
				return;
			}
			this.DoChangeUpgradeProgressValueStart();
			this.SetUpgradeProgressBarValue(newUpgradeProgressBarValue);
			this.DoChangeUpgradeProgressValueComplete();
		}
		public override void Pause()
		{
			base.Pause();
			if (this._upgradeValueTweener != null)
			{
				this._upgradeValueTweener.Pause<Tweener>();
			}
			if (this._upgradeProgressBarValueTweener != null)
			{
				this._upgradeProgressBarValueTweener.Pause<Tweener>();
			}
		}
		public override void Play()
		{
			base.Play();
			if (this._upgradeValueTweener != null)
			{
				this._upgradeValueTweener.Play<Tweener>();
			}
			if (this._upgradeProgressBarValueTweener != null)
			{
				this._upgradeProgressBarValueTweener.Play<Tweener>();
			}
		}
		/// <summary>
		/// Base tweeners are built first. Both new tweeners start paused and run on unscaled time.
		/// AutoKill is off so ChangeValues can reuse them, and each clears its field on kill so the
		/// next call rebuilds it. The initial end values and durations are replaced by ChangeValues
		/// before play.
		/// </summary>
		protected override void CreateTweeners()
		{
			base.CreateTweeners();
			if (this._upgradeValueTweener == null)
			{
				this._upgradeValueTweener = DOTween.To(() => this.GetUpgradeValue(), delegate(long x)
				{
					this.SetUpgradeValue(x);
				}, 0L, 0f).SetUpdate(true).SetEase(Ease.Linear).SetAutoKill(false).OnStart(delegate
				{
					this.DoChangeUpgradeValueStart();
				}).OnComplete(delegate
				{
					this.DoChangeUpgradeValueComplete();
				}).OnKill(delegate
				{
					this._upgradeValueTweener = null;
				}).Pause<Tweener>();
			}
			if (this._upgradeProgressBarValueTweener == null)
			{
				this._upgradeProgressBarValueTweener = DOTween.To(() => this.GetUpgradeProgressBarValue(), delegate(float x)
				{
					this.SetUpgradeProgressBarValue(x);
				}, 0f, 1f).SetUpdate(true).SetAutoKill(false).OnStart(delegate
				{
					this.DoChangeUpgradeProgressValueStart();
				}).OnComplete(delegate
				{
					this.DoChangeUpgradeProgressValueComplete();
				}).OnKill(delegate
				{
					this._upgradeProgressBarValueTweener = null;
				}).Pause<Tweener>();
			}
		}
		/// <summary>
		/// This class's tweeners are killed before the base ones.
		/// </summary>
		protected override void DestroyTweeners()
		{
			if (this._upgradeValueTweener != null)
			{
				this._upgradeValueTweener.Kill(false);
				this._upgradeValueTweener = null;
			}
			if (this._upgradeProgressBarValueTweener != null)
			{
				this._upgradeProgressBarValueTweener.Kill(false);
				this._upgradeProgressBarValueTweener = null;
			}
			base.DestroyTweeners();
		}
		protected virtual void DoChangeUpgradeValueStart()
		{
			if (this.ChangeUpgradeValueStart != null)
			{
				this.ChangeUpgradeValueStart();
			}
		}
		protected virtual void DoChangeUpgradeValueComplete()
		{
			if (this.ChangeUpgradeValueComplete != null)
			{
				this.ChangeUpgradeValueComplete();
			}
		}
		protected virtual long GetUpgradeValue()
		{
			return this.UpgradeValue;
		}
		protected virtual void SetUpgradeValue(long value)
		{
			this.UpgradeValue = value;
		}
		protected virtual void DoUpgradeValueChanged(long newValue, long oldValue)
		{
			this.UpdateUpgradeValueLabel(newValue);
		}
		/// <summary>
		/// Writes the upgrade value into _currentValueLabel through _currentValueFormatterFunc.
		/// </summary>
		protected virtual void UpdateUpgradeValueLabel(long currentValue)
		{
			this._currentValueLabel.text = this._currentValueFormatterFunc(currentValue);
		}
		protected virtual void DoChangeUpgradeProgressValueStart()
		{
			if (this.ChangeUpgradeProgressValueStart != null)
			{
				this.ChangeUpgradeProgressValueStart();
			}
		}
		protected virtual void DoChangeUpgradeProgressValueComplete()
		{
			if (this.ChangeUpgradeProgressValueComplete != null)
			{
				this.ChangeUpgradeProgressValueComplete();
			}
		}
		protected virtual float GetUpgradeProgressBarValue()
		{
			return this.UpgradeProgressBarValue;
		}
		/// <summary>
		/// Not virtual, unlike SetUpgradeValue. The tweener and SetContent both write through the
		/// change-guarded property.
		/// </summary>
		protected void SetUpgradeProgressBarValue(float value)
		{
			this.UpgradeProgressBarValue = value;
		}
		protected virtual void DoUpgradeProgressBarValueChanged(float newValue, float oldValue)
		{
			this.UpdateUpgradeProgressBarValue(newValue);
		}
		/// <summary>
		/// The current fill and the upgrade fill both redraw through UpdateProgressBarValues,
		/// because all three bars depend on both values.
		/// </summary>
		protected override void UpdateCurrentProgressBarValue(float currentProgressBarValue)
		{
			this.UpdateProgressBarValues();
		}
		protected virtual void UpdateUpgradeProgressBarValue(float upgradeValue)
		{
			this.UpdateProgressBarValues();
		}
		/// <summary>
		/// Sets the three bars by the sign of upgrade minus current. Gain, e.g. current 0.4 and
		/// upgrade 0.7: positive bar 0.7 and main bar 0.4, leaving 0.4–0.7 to the positive bar.
		/// Loss, e.g. current 0.7 and upgrade 0.4: negative bar 0.7 and main bar 0.4. Equal: both
		/// side bars at 0 and the main bar at current.
		/// </summary>
		private void UpdateProgressBarValues()
		{
			float currentProgressBarValue = this.GetCurrentProgressBarValue();
			float upgradeProgressBarValue = this.GetUpgradeProgressBarValue();
			float num = upgradeProgressBarValue - currentProgressBarValue;
			if (num > 0f)
			{
				this._positiveProgressBar.Value = upgradeProgressBarValue;
				this._negativeProgressBar.Value = 0f;
				this._progressBar.Value = currentProgressBarValue;
				return;
			}
			if (num < 0f)
			{
				this._positiveProgressBar.Value = 0f;
				this._negativeProgressBar.Value = currentProgressBarValue;
				this._progressBar.Value = upgradeProgressBarValue;
				return;
			}
			this._positiveProgressBar.Value = 0f;
			this._negativeProgressBar.Value = 0f;
			this._progressBar.Value = currentProgressBarValue;
		}
	}
}
