/*
 * Draws a vehicle parameter as two overlaid progress bars plus a counting number, and animates the
 * gap between an old and a new value or previews a pending delta. SetContent(parameterType, …)
 * records MaxValue and ValueOffset, sets the icon and the localized name, then passes the raw
 * values to the base. The DoAddition, DoSubtraction and DoEqual overrides shift old, new and max
 * by ValueOffset before filling the bars, so a bar shows (value - offset) / (max - offset).
 * SetDeltaValue caches a delta that UpdateDeltaValue draws in the same two-bar layout without
 * animation. Three reusable DOTween tweeners drive the bars and the label, and are paused, resumed
 * and completed together.
 */
using DG.Tweening;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Existing;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.UI;
 
namespace ParkingMania2.UGUI.Widgets
{
	public class BarVehicleParameterWidget : VehicleParameterWidget
	{
		[SerializeField]
		private Image _iconImage;
		[SerializeField]
		private LocalizedText _labelText;
		[SerializeField]
		private ProgressBar _firstProgressBar;
		[SerializeField]
		private ProgressBar _secondProgressBar;
		/// <summary>
		/// Not read by the tweeners, which use the literal 2f, so changing this constant alone
		/// leaves their two-second duration as it is.
		/// </summary>
		private const float ANIMATION_TIME = 2;
		private Tweener _firstProgressBarTweener;
		private Tweener _secondProgressBarTweener;
		/// <summary>
		/// Counts the text of _currentValueLabel from the old value to the new one, reading its
		/// start by parsing that text.
		/// </summary>
		private Tweener _currentValueTweener;
		/// <summary>
		/// Delta given to the public SetDeltaValue, held until UpdateDeltaValue writes it to the
		/// label and the bars.
		/// </summary>
		private long _cachedDeltaValue;
		protected long DeltaValueText;
		/// <summary>
		/// Stays true while the base animation or any of the three tweeners runs, so callers
		/// waiting on the widget also wait for the bars and the counter.
		/// </summary>
		public override bool IsPlaying
		{
			get
			{
				return base.IsPlaying
					|| (this._firstProgressBarTweener != null && this._firstProgressBarTweener.IsPlaying())
					|| (this._secondProgressBarTweener != null && this._secondProgressBarTweener.IsPlaying())
					|| (this._currentValueTweener != null && this._currentValueTweener.IsPlaying());
			}
		}
		protected long MaxValue
		{
			get;
			set;
		}
		/// <summary>
		/// Subtracted from the values and from MaxValue before they become bar fractions; e.g.
		/// offset 10, max 110 and value 60 give (60-10)/(110-10) = 0.5.
		/// </summary>
		protected long ValueOffset
		{
			get;
			set;
		}
		/// <summary>
		/// Custom .NET numeric format: a positive delta gets a leading plus sign and a negative one
		/// a minus, e.g. 5 shows "+5" and -3 shows "-3".
		/// </summary>
		protected override string DeltaValueFormat
		{
			get
			{
				return "+0;-0;";
			}
		}
		protected override void Awake()
		{
			base.Awake();
			this.CreateTweeners();
		}
		/// <summary>
		/// Running tweeners are forced to their end values, so the bars and the counter show final
		/// numbers when the widget is shown again.
		/// </summary>
		protected override void OnDisable()
		{
			base.OnDisable();
			if (this._firstProgressBarTweener != null && this._firstProgressBarTweener.IsPlaying())
			{
				this._firstProgressBarTweener.Complete();
			}
			if (this._secondProgressBarTweener != null && this._secondProgressBarTweener.IsPlaying())
			{
				this._secondProgressBarTweener.Complete();
			}
			if (this._currentValueTweener != null && this._currentValueTweener.IsPlaying())
			{
				this._currentValueTweener.Complete();
			}
		}
		/// <summary>
		/// Tweeners are killed before the base teardown runs.
		/// </summary>
		protected override void OnDestroy()
		{
			this.DestroyTweeners();
			base.OnDestroy();
		}
		public void SetDeltaValue(long deltaValue, bool immediate = false)
		{
			// Both triggers are cleared first, so only the one chosen below is pending.
			this.AnimatorStateSaver.ResetTrigger("ShowDelta");
			this.AnimatorStateSaver.ResetTrigger("ChangeDelta");
			this._cachedDeltaValue = deltaValue;
			// Immediate: show the delta and redraw now. Otherwise only ChangeDelta is set, and the
			// cached delta reaches the label and the bars when DoDeltaValueHided runs.
			if (immediate)
			{
				this.AnimatorStateSaver.SetTrigger("ShowDelta");
				this.UpdateDeltaValue();
				return;
			}
			this.AnimatorStateSaver.SetTrigger("ChangeDelta");
		}
		public override void SetContent(long oldValue, long newValue)
		{
			// Base signature: Accelerate icon and label, no offset, and long.MaxValue as max,
			// which makes every bar fraction practically zero.
			this.SetContent(VehicleParameterType.Accelerate, oldValue, newValue, long.MaxValue, long.MaxValue, 0L);
		}
		public void SetContent(VehicleParameterType parameterType, long oldValue, long newValue, long maxValue, long currentMaxValue, long valueOffset)
		{
			// Recreates any tweener killed since Awake, because the code below uses all three
			// without null checks.
			this.CreateTweeners();
			this.MaxValue = maxValue;
			this.ValueOffset = valueOffset;
			this._iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetVehicleParameterIcon(parameterType).Sprite;
			this._labelText.SourceString = GarageKeyBuilder.BuildVehicleParameterNameKey(parameterType);
			// Halts running tweeners before the base call, so an earlier animation stops writing
			// into the bars or the label while the new values are applied.
			if (base.enabled && base.gameObject.activeInHierarchy)
			{
				this._firstProgressBarTweener.Pause<Tweener>();
				this._secondProgressBarTweener.Pause<Tweener>();
				this._currentValueTweener.Pause<Tweener>();
			}
			base.SetContent(oldValue, newValue);
			// The counter animates only on a change. A duration of -1 keeps the existing two
			// seconds, e.g. 30 to 50 counts up over 2 s.
			if (oldValue != newValue)
			{
				this._currentValueTweener.ChangeStartValue(oldValue, -1f).ChangeEndValue(newValue, -1f, false).Play<Tweener>();
			}
		}
		public override void Pause()
		{
			base.Pause();
			if (this._firstProgressBarTweener != null)
			{
				this._firstProgressBarTweener.Pause<Tweener>();
			}
			if (this._secondProgressBarTweener != null)
			{
				this._secondProgressBarTweener.Pause<Tweener>();
			}
			if (this._currentValueTweener != null)
			{
				this._currentValueTweener.Pause<Tweener>();
			}
		}
		public override void Play()
		{
			base.Play();
			if (this._firstProgressBarTweener != null)
			{
				this._firstProgressBarTweener.Play<Tweener>();
			}
			if (this._secondProgressBarTweener != null)
			{
				this._secondProgressBarTweener.Play<Tweener>();
			}
			if (this._currentValueTweener != null)
			{
				this._currentValueTweener.Play<Tweener>();
			}
		}
		/// <summary>
		/// Applies the cached delta. The non-immediate SetDeltaValue path depends on this running
		/// later.
		/// </summary>
		private void DoDeltaValueHided()
		{
			this.UpdateDeltaValue();
		}
		/// <summary>
		/// Each tweener starts paused and runs on unscaled time through SetUpdate(true). AutoKill
		/// is off so it can be retargeted and replayed, and the end value given here is replaced
		/// before each play. OnKill clears the field so the next call rebuilds the tweener.
		/// </summary>
		protected virtual void CreateTweeners()
		{
			if (this._firstProgressBarTweener == null)
			{
				this._firstProgressBarTweener = DOTween.To(() => this._firstProgressBar.Value, delegate(float x)
				{
					this._firstProgressBar.Value = x;
				}, this._secondProgressBar.Value, 2f).SetUpdate(true).SetAutoKill(false).OnKill(delegate
				{
					this._firstProgressBarTweener = null;
				}).Pause<Tweener>();
			}
			if (this._secondProgressBarTweener == null)
			{
				this._secondProgressBarTweener = DOTween.To(() => this._secondProgressBar.Value, delegate(float x)
				{
					this._secondProgressBar.Value = x;
				}, this._firstProgressBar.Value, 2f).SetUpdate(true).SetAutoKill(false).OnKill(delegate
				{
					this._secondProgressBarTweener = null;
				}).Pause<Tweener>();
			}
			if (this._currentValueTweener == null)
			{
				// The counter's start is parsed from the label text, which x.ToString() keeps as a
				// plain integer.
				this._currentValueTweener = DOTween.To(() => ParseHelper.ParseLong(this._currentValueLabel.text), delegate(long x)
				{
					this._currentValueLabel.text = x.ToString();
				}, 0L, 2f).SetUpdate(true).SetAutoKill(false).OnKill(delegate
				{
					this._currentValueTweener = null;
				}).Pause<Tweener>();
			}
		}
		/// <summary>
		/// Kill(false) stops each tweener without first jumping it to its end value.
		/// </summary>
		protected virtual void DestroyTweeners()
		{
			if (this._firstProgressBarTweener != null)
			{
				this._firstProgressBarTweener.Kill(false);
				this._firstProgressBarTweener = null;
			}
			if (this._secondProgressBarTweener != null)
			{
				this._secondProgressBarTweener.Kill(false);
				this._secondProgressBarTweener = null;
			}
			if (this._currentValueTweener != null)
			{
				this._currentValueTweener.Kill(false);
				this._currentValueTweener = null;
			}
		}
		/// <summary>
		/// Previews the cached delta against NewValue, everything shifted by ValueOffset. E.g.
		/// NewValue 40, offset 10, MaxValue 110 and delta +20 give base 30, preview 50 and range
		/// 100: the first bar shows 0.5 in the positive colour over a second bar at 0.3. Delta -20
		/// gives a first bar at 0.3 in the negative colour and a second at 0.1.
		/// </summary>
		protected virtual void UpdateDeltaValue()
		{
			this._deltaValueLabel.text = this._cachedDeltaValue.ToString(this.DeltaValueFormat);
			long oldValue = this.NewValue - this.ValueOffset;
			long newValue = oldValue + this._cachedDeltaValue;
			long maxValue = this.MaxValue - this.ValueOffset;
			if (this._cachedDeltaValue > 0L)
			{
				this._firstProgressBar.Value = (float)newValue / (float)maxValue;
				this._secondProgressBar.Value = (float)oldValue / (float)maxValue;
				this._firstProgressBar.ForegroundColor = this._positiveDeltaColor;
				return;
			}
			if (this._cachedDeltaValue < 0L)
			{
				this._firstProgressBar.Value = (float)oldValue / (float)maxValue;
				this._secondProgressBar.Value = (float)newValue / (float)maxValue;
				this._firstProgressBar.ForegroundColor = this._negativeDeltaColor;
				return;
			}
			// Zero delta: both bars share one fraction, and the first bar's colour is left as it
			// was.
			ProgressBar firstProgressBar = this._firstProgressBar;
			float value = (float)newValue / (float)maxValue;
			this._secondProgressBar.Value = value;
			firstProgressBar.Value = value;
		}
		/// <summary>
		/// Empty: in this widget the delta comes only from the public SetDeltaValue(long, bool).
		/// </summary>
		protected override void SetDeltaValue(long oldValue, long newValue)
		{
		}
		/// <summary>
		/// Each of these three overrides shifts old, new and max by ValueOffset before the
		/// three-argument version draws the bars.
		/// </summary>
		protected override void DoAddition(long oldValue, long newValue)
		{
			this.DoAddition(oldValue - this.ValueOffset, newValue - this.ValueOffset, this.MaxValue - this.ValueOffset);
		}
		protected override void DoSubtraction(long oldValue, long newValue)
		{
			this.DoSubtraction(oldValue - this.ValueOffset, newValue - this.ValueOffset, this.MaxValue - this.ValueOffset);
		}
		protected override void DoEqual(long oldValue, long newValue)
		{
			this.DoEqual(oldValue - this.ValueOffset, newValue - this.ValueOffset, this.MaxValue - this.ValueOffset);
		}
		/// <summary>
		/// Gain: the first bar jumps to the new fraction in the positive colour, and the second
		/// tweens up from the old fraction to meet it. E.g. 30 to 50 of 100 shows 0.5 over 0.3, and
		/// the second bar grows to 0.5 over 2 s.
		/// </summary>
		protected virtual void DoAddition(long oldValue, long newValue, long maxValue)
		{
			base.DoAddition(oldValue, newValue);
			this._firstProgressBar.Value = (float)newValue / (float)maxValue;
			this._secondProgressBar.Value = (float)oldValue / (float)maxValue;
			this._firstProgressBar.ForegroundColor = this._positiveDeltaColor;
			this._secondProgressBarTweener.ChangeStartValue(this._secondProgressBar.Value, -1f).ChangeEndValue(this._firstProgressBar.Value, -1f, false).Play<Tweener>();
		}
		/// <summary>
		/// Loss: the second bar sits at the new fraction, and the first, in the negative colour,
		/// shrinks down to it from the old fraction. E.g. 50 to 30 of 100 tweens the first bar from
		/// 0.5 to 0.3.
		/// </summary>
		protected virtual void DoSubtraction(long oldValue, long newValue, long maxValue)
		{
			base.DoSubtraction(oldValue, newValue);
			this._firstProgressBar.Value = (float)oldValue / (float)maxValue;
			this._secondProgressBar.Value = (float)newValue / (float)maxValue;
			this._firstProgressBar.ForegroundColor = this._negativeDeltaColor;
			this._firstProgressBarTweener.ChangeStartValue(this._firstProgressBar.Value, -1f).ChangeEndValue(this._secondProgressBar.Value, -1f, false).Play<Tweener>();
		}
		/// <summary>
		/// No change: both bars show the same fraction and no tween plays.
		/// </summary>
		protected virtual void DoEqual(long oldValue, long newValue, long maxValue)
		{
			base.DoEqual(oldValue, newValue);
			this._firstProgressBar.Value = (float)newValue / (float)maxValue;
			this._secondProgressBar.Value = (float)newValue / (float)maxValue;
		}
	}
}
