using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	/// <summary>
	/// Button of the missions menu: its notification badge, its selection shown through the
	/// animator, and the clicks of its select button raised as ButtonClicked.
	/// </summary>
	public abstract class AbstractMissionsMenuButtonView : AbstractAnimatorView, IAbstractMissionsMenuButtonView
	{
		[SerializeField] private NotificationButton _selectButton;

		public event Action ButtonClicked;

		protected override void OnEnable()
		{
			base.OnEnable();
			// Subscribed here and removed in OnDisable so re-enabling never adds a second handler.
			_selectButton.ButtonClicked += OnSelectButtonClicked;
		}

		protected override void OnDisable()
		{
			_selectButton.ButtonClicked -= OnSelectButtonClicked;
			base.OnDisable();
		}

		public void SetIsSelected(bool isSelected)
		{
			AnimatorStateSaver.SetBool("IsSelected", isSelected);
		}

		public void SetNotificationContent(bool active, ulong count)
		{
			_selectButton.SetNotificationContent(active, count);
		}

		public ITooltipTutorialTarget GetNotificationTooltipTutorialTarget()
		{
			return _selectButton.GetNotificationTooltipTutorialTarget();
		}

		private void OnSelectButtonClicked()
		{
			if (ButtonClicked != null)
			{
				ButtonClicked();
			}
		}
	}
}
