/*
 * Turns touches on a pair of forward and backward buttons, and on the slider between them, into a
 * throttle value. There are two layouts, compact and full, and only one is shown at a time.
 * SetCurrentButtonsWidget hides the old layout, disposes its UniRx pointer subscriptions and wires
 * the new layout's buttons and slider to the handlers below. Pointer-down handlers add each
 * PointerEventData to a shared list and pointer-up handlers remove it by pointer id; a non-empty
 * list is what counts as pressed. Each LateUpdate averages the held pointer positions, projects
 * them onto the slider axis and eases ThrottleValue toward the result, or zeroes it when nothing
 * is held.
 */
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy;
using ParkingMania2.UGUI.Widgets.Tutorial;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets.Control.Throttle
{
	public class ThrottleForwardBackwardWidget : AbstractThrottleControlWidget
	{
		#region Nested types

		/// <summary>
		/// Serialized description of one layout: the root to show or hide, the two buttons and the
		/// slider whose handle area is the touch range. The cached properties are filled by
		/// UpdateCachedReferences, which FillButtonsWidgetsDictionary calls for both layouts.
		/// </summary>
		[Serializable]
		public class ThrottleForwardBackwardButtonsWidget
		{
			public RectTransform RectTransform;
			/// <summary>
			/// Parent of the slider handle, whose rect is the area LateUpdate measures pointer
			/// positions against; it stays null when the slider has no handle.
			/// </summary>
			public RectTransform HandleContainerRectTransform { get; protected set; }
			public Button BackwardButton;
			public Slider Slider;
			public Button ForwardButton;
			public bool IsActive { get { return this.RectTransform.gameObject.activeSelf; } }
			/// <summary>
			/// 0 for horizontal sliders and 1 for vertical ones, used to pick the x or y component
			/// of a Vector2.
			/// </summary>
			public int Axis { get; protected set; }
			/// <summary>
			/// True when the slider's value grows toward the left or downward, so a measured
			/// fraction must be flipped.
			/// </summary>
			public bool ReverseValue { get; protected set; }

			public void SetActive(bool active) => this.RectTransform.gameObject.SetActive(active);

			public void UpdateCachedReferences()
			{
				if(this.Slider.handleRect != null) { this.HandleContainerRectTransform = this.Slider.handleRect.parent.GetComponent<RectTransform>(); }
				this.Axis = this.Slider.direction == Slider.Direction.LeftToRight ||
				            this.Slider.direction == Slider.Direction.RightToLeft
					? 0
					: 1;
				this.ReverseValue = this.Slider.direction == Slider.Direction.RightToLeft ||
				                    this.Slider.direction == Slider.Direction.TopToBottom;
			}
		}

		public enum ThrottleForwardBackwardButtonsState
		{
			Compact,
			Full
		}

		#endregion
		#region Fields

		[SerializeField]
		private ThrottleForwardBackwardButtonsWidget _compactButtonsWidget;
		[SerializeField]
		private ThrottleForwardBackwardButtonsWidget _fullButtonsWidget;
		/// <summary>
		/// Map from state to layout, built on first use by FillButtonsWidgetsDictionary.
		/// </summary>
		private Dictionary<ThrottleForwardBackwardButtonsState, ThrottleForwardBackwardButtonsWidget> _buttonsWidgets;
		private ThrottleForwardBackwardButtonsWidget _currentButtonsWidget;
		/// <summary>
		/// Subscriptions of the current layout, disposed and dropped whenever the layout changes.
		/// </summary>
		private List<IDisposable> _disposables;

		/// <summary>
		/// Pointers currently held on the current layout's buttons or slider; several fingers may
		/// be held at once.
		/// </summary>
		private List<PointerEventData> _pointerEventDatas;

		#endregion

		#region Properties

		protected bool IsPressed { get { return this._pointerEventDatas.Any(); } }

		#endregion

		#region Lifetime methods

		protected override void Awake()
		{
			this._pointerEventDatas = new List<PointerEventData>(5);
			// The compact layout is the default when nothing chose a layout before Awake.
			if(this._currentButtonsWidget == null)
			{
				this.SetCurrentButtonsWidget(this._compactButtonsWidget);
			}
			base.Awake();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if(this._currentButtonsWidget != null) { this.SetCurrentButtonsWidget(null); }
			this._pointerEventDatas = null;
		}

		protected override void OnDisable()
		{
			// Forgets every held pointer, so nothing counts as pressed when the widget is enabled
			// again.
			this._pointerEventDatas.Clear();
			base.OnDisable();
		}

		/// <summary>
		/// Left empty so the base Update does not run on its own; LateUpdate calls base.Update
		/// after setting ThrottleValue.
		/// </summary>
		protected override void Update()
		{
		}

		public virtual void LateUpdate()
		{
			if(this.IsPressed)
			{
				var rectTransform = this._currentButtonsWidget.HandleContainerRectTransform;
				var axis = this._currentButtonsWidget.Axis;
				// Averages the screen positions of all held pointers, e.g. fingers at (100,200)
				// and (300,400) give (200,300).
				var sumEventDatas = this._pointerEventDatas.Aggregate(Vector2.zero,
				                                                      (result, eventData) => result + eventData.position);
				var averageEventData = sumEventDatas / this._pointerEventDatas.Count;
				// The first held pointer's press camera is used for the averaged point.
				var camera = this._pointerEventDatas.First().pressEventCamera;
				var value = 0f;
				Vector2 localPoint;
				if(RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,
				                                                           averageEventData,
				                                                           camera,
				                                                           out localPoint))
				{
					var flipControlEnabled = PlayerManager.Settings.ControlVehicleSettings.FlipControlEnabled;
					// Moves the origin from the pivot to the rect's lower-left corner.
					localPoint -= rectTransform.rect.position;
					// Fraction along the slider axis, 0 at one edge and 1 at the other; e.g. x 150
					// in a 200-wide rect gives 0.75.
					var delta = localPoint[axis]/rectTransform.rect.size[axis];
					if(this._currentButtonsWidget.ReverseValue) { delta = 1f - delta; }
					// The player's flip-control setting mirrors the fraction once more.
					var localValue = flipControlEnabled ? 1f - delta : delta;
					// Outside the area the target snaps to -1 or 1 whatever the slider's range;
					// inside it is interpolated between the slider's min and max.
					if(localValue < 0f)
					{
						value = -1f;
					}
					else if(localValue > 1f)
					{
						value = 1f;
					}
					else
					{
						value = Mathf.Lerp(this._currentButtonsWidget.Slider.minValue,
						                   this._currentButtonsWidget.Slider.maxValue,
						                   localValue);
					}
				}
				// The Lerp weight is the seconds since the newest pointer's clickTime divided by
				// 3; e.g. 0.6 s after a press the throttle moves 20% of the way. Mathf.Lerp clamps
				// the weight, so from 3 s on it equals the target.
				this.ThrottleValue =
					Mathf.Lerp(this.ThrottleValue,
					           value,
					           (Time.realtimeSinceStartup - this._pointerEventDatas.Last().clickTime) / 3f);

			}
			else
			{
				// With no pointer held the throttle drops to zero at once.
				this.ThrottleValue = 0f;
			}
			base.Update();
		}
		#endregion

		#region Public methods

		/// <summary>
		/// A state missing from the map gives null, which hides the current layout and leaves none
		/// active.
		/// </summary>
		public void SetThrottleForwardBackwardButtonsState(ThrottleForwardBackwardButtonsState state) =>
			this.SetCurrentButtonsWidget(this.GetButtonsWidgetByState(state));

		#endregion

		#region Protected methods

		protected void SetCurrentButtonsWidget(ThrottleForwardBackwardButtonsWidget buttonsWidget)
		{
			// Setting the same layout again does nothing, so subscriptions are never doubled.
			if(this._currentButtonsWidget == buttonsWidget) { return; }
			if (this._currentButtonsWidget != null)
			{
				if(this._disposables != null)
				{
					foreach(var disposable in this._disposables)
					{
						disposable.Dispose();
					}
					this._disposables.Clear();
					this._disposables = null;
				}
				this._currentButtonsWidget.SetActive(false);
			}
			this._currentButtonsWidget = buttonsWidget;
			if (this._currentButtonsWidget != null)
			{
				this._currentButtonsWidget.SetActive(true);
				this._disposables = new List<IDisposable>(20);
				// Each button gets down, up, enter and exit streams, while the slider gets only
				// down and up. The lambdas read _currentButtonsWidget when the event fires.
				this._currentButtonsWidget.ForwardButton
				    .OnPointerDownAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnButtonDown(this._currentButtonsWidget.ForwardButton, eventData);
				               })
				    .AddTo(this._disposables);
				this._currentButtonsWidget.ForwardButton
				    .OnPointerUpAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnButtonUp(this._currentButtonsWidget.ForwardButton, eventData);
				               })
				    .AddTo(this._disposables);
				this._currentButtonsWidget.ForwardButton
				    .OnPointerEnterAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnButtonEnter(this._currentButtonsWidget.ForwardButton, eventData);
				               })
				    .AddTo(this._disposables);
				this._currentButtonsWidget.ForwardButton
				    .OnPointerExitAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnButtonExit(this._currentButtonsWidget.ForwardButton, eventData);
				               })
				    .AddTo(this._disposables);

				this._currentButtonsWidget.BackwardButton
				    .OnPointerDownAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnButtonDown(this._currentButtonsWidget.BackwardButton, eventData);
				               })
				    .AddTo(this._disposables);
				this._currentButtonsWidget.BackwardButton
				    .OnPointerUpAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnButtonUp(this._currentButtonsWidget.BackwardButton, eventData);
				               })
				    .AddTo(this._disposables);
				this._currentButtonsWidget.BackwardButton
				    .OnPointerEnterAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnButtonEnter(this._currentButtonsWidget.BackwardButton, eventData);
				               })
				    .AddTo(this._disposables);
				this._currentButtonsWidget.BackwardButton
				    .OnPointerExitAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnButtonExit(this._currentButtonsWidget.BackwardButton, eventData);
				               })
				    .AddTo(this._disposables);

				this._currentButtonsWidget.Slider
				    .OnPointerDownAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnSliderDown(this._currentButtonsWidget.Slider, eventData);
				               })
				    .AddTo(this._disposables);
				this._currentButtonsWidget.Slider
				    .OnPointerUpAsObservable()
				    .Subscribe(eventData =>
				               {
					               this.OnSliderUp(this._currentButtonsWidget.Slider, eventData);
				               })
				    .AddTo(this._disposables);
			}
		}

		protected ThrottleForwardBackwardButtonsWidget GetButtonsWidgetByState(ThrottleForwardBackwardButtonsState state)
		{
			// The first call builds the map, which also caches slider data for both layouts.
			this.FillButtonsWidgetsDictionary();
			ThrottleForwardBackwardButtonsWidget buttonsWidget;
			this._buttonsWidgets.TryGetValue(state, out buttonsWidget);
			return buttonsWidget;
		}

		protected void FillButtonsWidgetsDictionary()
		{
			if(this._buttonsWidgets == null)
			{
				this._buttonsWidgets = new Dictionary<ThrottleForwardBackwardButtonsState, ThrottleForwardBackwardButtonsWidget>
				{
					{ThrottleForwardBackwardButtonsState.Compact, this._compactButtonsWidget},
					{ThrottleForwardBackwardButtonsState.Full, this._fullButtonsWidget}
				};
				foreach(var buttonsWidget in this._buttonsWidgets.Values)
				{
					buttonsWidget.UpdateCachedReferences();
				}
			}
		}

		protected void AddPointerEventData(PointerEventData eventData)
		{
		}

		protected void RemovePointerEventData(PointerEventData eventData)
		{
		}

		/// <summary>
		/// Buttons and slider share one list, so a press on any of them starts throttling.
		/// </summary>
		protected void OnButtonDown(Button buttton, PointerEventData eventData)
		{
			this._pointerEventDatas.Add(eventData);
		}

		protected void OnButtonUp(Button buttton, PointerEventData eventData)
		{
			// Matches by pointerId, so every entry for that finger is removed.
			this._pointerEventDatas.RemoveAll(e => e.pointerId == eventData.pointerId);
			// A finger released over the other button also sends that button OnPointerUp, clearing
			// the pressed look OnButtonEnter gave it.
			if(buttton != this._currentButtonsWidget.ForwardButton && 
			   eventData.pointerEnter == this._currentButtonsWidget.ForwardButton.gameObject)
			{
				this._currentButtonsWidget.ForwardButton.OnPointerUp(eventData);
			}
			if(buttton != this._currentButtonsWidget.BackwardButton && 
			   eventData.pointerEnter == this._currentButtonsWidget.BackwardButton.gameObject)
			{
				this._currentButtonsWidget.BackwardButton.OnPointerUp(eventData);
			}
		}

		protected void OnButtonEnter(Button buttton, PointerEventData eventData)
		{
			// While any pointer is held, sliding onto a button also sends OnPointerDown, so it
			// looks pressed.
			buttton.OnPointerEnter(eventData);
			if(this.IsPressed)
			{
				buttton.OnPointerDown(eventData);
			}
		}

		protected void OnButtonExit(Button buttton, PointerEventData eventData)
		{
			// Counterpart of OnButtonEnter: a held pointer leaving a button releases it before the
			// exit.
			if(this.IsPressed)
			{
				buttton.OnPointerUp(eventData);
			}
			buttton.OnPointerExit(eventData); 
		}

		protected void OnSliderDown(Slider slider, PointerEventData eventData)
		{
			this._pointerEventDatas.Add(eventData);
		}

		protected void OnSliderUp(Slider slider, PointerEventData eventData)
		{
			this._pointerEventDatas.RemoveAll(e => e.pointerId == eventData.pointerId);
			// A release over either button, even one that started on the slider, clears that
			// button's pressed look.
			if(eventData.pointerEnter == this._currentButtonsWidget.ForwardButton.gameObject)
			{
				this._currentButtonsWidget.ForwardButton.OnPointerUp(eventData);
			}
			if(eventData.pointerEnter == this._currentButtonsWidget.BackwardButton.gameObject)
			{
				this._currentButtonsWidget.BackwardButton.OnPointerUp(eventData);
			}
		}

		protected void OnSliderEnter(Slider slider, PointerEventData eventData)
		{
		}

		protected void OnSliderExit(Slider slider, PointerEventData eventData)
		{
		}

		#endregion

		#region Info methods

		/// <summary>
		/// Refilled from the current layout on each call, so targets follow layout switches; index
		/// 0 is backward, 1 is forward.
		/// </summary>
		public override IEnumerable<ITooltipTutorialTarget> GetTooltipTutorialTargets()
		{
			if(this._tooltipTutorialTargets == null)
			{
				this._tooltipTutorialTargets = new ITooltipTutorialTarget[2];
			}
			this._tooltipTutorialTargets[0] = this._currentButtonsWidget.BackwardButton.GetComponent<TooltipTutorialTargetWidget>();
			this._tooltipTutorialTargets[1] = this._currentButtonsWidget.ForwardButton.GetComponent<TooltipTutorialTargetWidget>();
			return this._tooltipTutorialTargets;
		}

		#endregion
	}
}
