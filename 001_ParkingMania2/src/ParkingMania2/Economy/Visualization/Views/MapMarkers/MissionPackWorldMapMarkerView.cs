/*
 * Shows one mission pack on the world map and turns presses on its select button into events. The
 * presenter made in CreatePresenter pushes data through the setters: counts and badge go to
 * labels, the required vehicle to a localization key, and completion, view state and purchase
 * ability to animator parameters through AnimatorStateSaver. The two mission counts are cached so
 * either setter can rebuild the whole label. Button handlers are attached only while the view is
 * enabled. A press records its start time, and later pressed calls compare against it to raise
 * LongClicked.
 */
using System;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.MapMarkers;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Mission pack marker on the world map: its completed and total missions, the new-missions
	/// badge, the vehicle it requires and its state. A press held for _longClickTime seconds is a
	/// long click; a click is raised as Clicked.
	/// </summary>
	public class MissionPackWorldMapMarkerView : AbstractMapMarkerView<WorldMapMarkerWidget>, IMissionPackWorldMapMarkerView
	{
		[SerializeField] private SimpleButton _selectButton;
		[SerializeField] private BaseWidget _notificationWidget;
		[SerializeField] private TextMeshProUGUI _notificationCountLabel;
		[SerializeField] private TextMeshProUGUI _missionCountLabel;
		[SerializeField] private LocalizedText _requiredVehicleNameText;
		/// <summary>
		/// Seconds, compared against Time.unscaledTime, so a changed time scale does not stretch
		/// the long click.
		/// </summary>
		[SerializeField] private float _longClickTime = 1f;

		public event Action Clicked;
		public event Action LongClicked;

		/// <summary>
		/// Cached so each count setter can rebuild the label alone; both start at 0, giving "0/0"
		/// until set.
		/// </summary>
		private int _completedMissionCount;
		private int _totalMissionCount;
		/// <summary>
		/// Start time and long-click flag of the current press; both are reset on each button down.
		/// </summary>
		private float _buttonDownTime;
		private bool _isLongClickRaised;

		public IViewButton SelectButton
		{
			get { return _selectButton; }
		}

		protected override IEntityPresenter CreatePresenter()
		{
			return new MissionPackWorldMapMarkerPresenter<IMissionPackWorldMapMarkerView>(this);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			_selectButton.ButtonClicked += OnSelectButtonClicked;
			_selectButton.ButtonDowned += OnSelectButtonDowned;
			_selectButton.ButtonPressed += OnSelectButtonPressed;
		}

		protected override void OnDisable()
		{
			_selectButton.ButtonClicked -= OnSelectButtonClicked;
			_selectButton.ButtonDowned -= OnSelectButtonDowned;
			_selectButton.ButtonPressed -= OnSelectButtonPressed;
			base.OnDisable();
		}

		protected override ExtendedSprite GetIcon(string type)
		{
			return UGUIRoot.Instance.SpriteManager.GetWorldMapMarkerIcon(type);
		}

		/// <summary>
		/// The pack's tag and position are shown through SetType and SetPosition.
		/// </summary>
		public void SetMissionPackInfo(MissionPackInfo missionPackInfo)
		{
		}

		public void SetNotificationActive(bool active, ulong count)
		{
			_notificationWidget.gameObject.SetActive(active);
			// The count text is updated even when the badge is hidden.
			_notificationCountLabel.text = count.ToString();
		}

		public void SetCompletedMissionCount(int count)
		{
			_completedMissionCount = count;
			UpdateMissionCountLabel();
		}

		public void SetTotalMissionCount(int count)
		{
			_totalMissionCount = count;
			UpdateMissionCountLabel();
		}

		public void SetRequiredVehicleId(string carId)
		{
			_requiredVehicleNameText.SourceString = GarageKeyBuilder.BuildVehicleNameKey(carId);
		}

		public void SetIsCompleted(bool isCompleted)
		{
			AnimatorStateSaver.SetBool("IsCompleted", isCompleted);
		}

		public void SetViewState(MissionPackMapMarkerViewState state)
		{
			// The enum is cast to int, so its values must match the integers the animator expects.
			AnimatorStateSaver.SetInteger("ViewState", (int)state);
		}

		public void SetCanPurchaseCommandData(ICommandData commandData)
		{
			AnimatorStateSaver.SetBool("CanPurchase", commandData.IsOk());
		}

		private void UpdateMissionCountLabel()
		{
			// 3 of 10 missions completed shows as "3/10".
			_missionCountLabel.text = string.Format("{0}/{1}", _completedMissionCount, _totalMissionCount);
		}

		private void OnSelectButtonClicked()
		{
			if (Clicked != null)
			{
				Clicked();
			}
		}

		private void OnSelectButtonDowned()
		{
			_buttonDownTime = Time.unscaledTime;
			_isLongClickRaised = false;
		}

		/// <summary>
		/// Raised once per press, as soon as the press has lasted the long click time.
		/// </summary>
		private void OnSelectButtonPressed()
		{
			// With the default 1 second and a press at 10.0, a call at 10.6 returns early; the
			// first call at 11.0 or later raises the event, and the flag stops repeats.
			if (_isLongClickRaised || Time.unscaledTime - _buttonDownTime < _longClickTime)
			{
				return;
			}

			_isLongClickRaised = true;
			if (LongClicked != null)
			{
				LongClicked();
			}
		}
	}
}
