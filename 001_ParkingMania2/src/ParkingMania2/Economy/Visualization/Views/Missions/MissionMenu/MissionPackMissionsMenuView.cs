using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Helper;
using ParkingMania2.UGUI.Widgets.Garage;
using TMPro;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	/// <summary>
	/// Missions menu of a mission pack on the map: a scrolled row of mission buttons ending with the
	/// earn button, and the earn, next pack, start and speedup buttons of the selected mission.
	/// </summary>
	public class MissionPackMissionsMenuView : AbstractView, IMissionPackMissionsMenuView
	{
		#region Fields

		[SerializeField] private ResetScrollRectWidget _scrollRectWidget;
		[SerializeField] private ScrollSnap _scrollSnap;
		[SerializeField] private SimpleButton _earnButton;
		[SerializeField] private SimpleButton _selectNextPackButton;
		[SerializeField] private SimpleButton _startButton;
		[SerializeField] private SimpleButton _speedupButton;
		[SerializeField] private TextMeshProUGUI _speedupPriceLabel;
		[SerializeField] private TextMeshProUGUI _missionRemainTimeLabel;

		private IAbstractMissionsMenuButtonView _selectedMissionsMenuButtonView;

		#endregion

		#region IMissionPackMissionsMenuView

		public IViewButton EarnButton
		{
			get { return _earnButton; }
		}

		public IViewButton SelectNextPackButton
		{
			get { return _selectNextPackButton; }
		}

		public IViewButton StartButton
		{
			get { return _startButton; }
		}

		public IViewButton SpeedupButton
		{
			get { return _speedupButton; }
		}

		public void SetMissionsMenuButtonViews(IEnumerable<IAbstractMissionsMenuButtonView> views)
		{
			_scrollSnap.ChildsTransform.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
		}

		public void SetSelectedMissionsMenuButtonView(IAbstractMissionsMenuButtonView view)
		{
			_selectedMissionsMenuButtonView = view;
		}

		/// <summary>
		/// The countdown shows only while the selected mission still waits; no selected mission
		/// gives infinity, which hides it.
		/// </summary>
		public void SetMissionRemainTime(float missionRemainTime)
		{
			var waiting = missionRemainTime > 0f && !float.IsPositiveInfinity(missionRemainTime);
			_missionRemainTimeLabel.gameObject.SetActive(waiting);
			if (waiting)
			{
				_missionRemainTimeLabel.text = TextFormatter.Instance.FormatTimeHhMmSs(missionRemainTime);
			}
		}

		public void SetCanEarn(ICommandData commandData)
		{
			_earnButton.IsValid = commandData.IsOk();
		}

		public void SetCanSelectNextPack(ICommandData commandData)
		{
			_selectNextPackButton.IsValid = commandData.IsOk();
		}

		/// <summary>
		/// The speedup price is the item count the command data asks for.
		/// </summary>
		public void SetCanSpeedupSelectedMission(ICommandData commandData)
		{
			_speedupButton.IsValid = commandData.IsOk();
			var itemQuantityCommandData = commandData as ItemQuantityCommandData;
			if (itemQuantityCommandData != null)
			{
				_speedupPriceLabel.text = itemQuantityCommandData.Total.ToString();
			}
		}

		public void SetCanStartSelectedMission(ICommandData commandData)
		{
			_startButton.IsValid = commandData.IsOk();
		}

		public void SetSpeedupButtonActive(bool active)
		{
			_speedupButton.SetActive(active);
		}

		public void ShowMissionsMenuButtonView(IAbstractMissionsMenuButtonView view)
		{
			_scrollSnap.FocusTarget(((AbstractView)view).transform, ScrollSnapFocusType.Lerp);
		}

		/// <summary>
		/// Resets the scroll and brings the selected button into view, if there is one.
		/// </summary>
		public void ResetMissionPackMenuScroll()
		{
			_scrollRectWidget.ResetScroll();
			if (_selectedMissionsMenuButtonView != null)
			{
				ShowMissionsMenuButtonView(_selectedMissionsMenuButtonView);
			}
		}

		#endregion

		protected override IEntityPresenter CreatePresenter()
		{
			return new MissionPackMissionsMenuPresenter(this);
		}
	}
}
