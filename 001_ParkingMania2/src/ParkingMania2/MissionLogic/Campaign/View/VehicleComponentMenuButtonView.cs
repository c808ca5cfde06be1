/*
 * Menu button for one vehicle component type. It shows the component's icon and label, a badge
 * with a count of new items, level stars and a collected/required card label. It also drives the
 * animator bools IsSelected, IsLocked, IsMaxLevel and IsWaitUpgrade. The level and card values are
 * cached in fields because the flags combine several of them. Each setter stores its value and
 * recomputes the flags it affects, so the presenter may call them in any order. Clicks are relayed
 * as SelectButtonClicked only while the button is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.MissionLogic.Campaign.Presenter;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.UGUI.Widgets.Tutorial;
using TMPro;

namespace ParkingMania2.MissionLogic.Campaign.View
{
	public class VehicleComponentMenuButtonView : AbstractAnimatorView, IVehicleComponentMenuButtonView, ITooltipTarget
	{
		[SerializeField] private Image _notificationImage;
		[SerializeField] private TextMeshProUGUI _quantityTextLabel;
		[SerializeField] private Image _iconImage;
		[SerializeField] private SimpleButton _selectButton;
		[SerializeField] private Transform _tooltipTarget;
		[SerializeField] private LevelStarsWidget _levelStarsWidget;
		[SerializeField] private TextMeshProUGUI _requiredCardLabel;

		public event Action SelectButtonClicked;

		private int _currentLevel;
		private int _maxLevel;
		private int _collectedCardToNextLevel;
		private int _requiredCardToNextLevel;
		private int _remainCardsToNextLevel;

		#region ITooltipTarget implementation

		/// <summary>
		/// The world-to-screen conversion uses a null camera, and the z component is always 0.
		/// </summary>
		public Vector3g ScreenPosition 
		{ 
			get 
			{
				var screenPoint = RectTransformUtility.WorldToScreenPoint (null, _tooltipTarget.position);
				return new Vector3g (screenPoint.x, screenPoint.y, 0f);
			} 
		}

		#endregion

		public IViewButton SelectButton 
		{
			get 
			{
				return _selectButton;
			}
		}

		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleComponentMenuButtonPresenter (this);
		}

		/// <summary>
		/// Subscribing in OnEnable and unsubscribing in OnDisable stops a disabled button from
		/// raising SelectButtonClicked.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable ();
			_selectButton.ButtonClicked += OnSelectButtonCliked;
		}

		protected override void OnDisable()
		{
			_selectButton.ButtonClicked -= OnSelectButtonCliked;
			base.OnDisable ();
		}

		public void SetComponentType(VehicleComponentType componentType)
		{
			_iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetComponentIconSprite(componentType, string.Empty).Sprite;
			_selectButton.LocalizedText.SourceString = GarageKeyBuilder.BuildVehicleComponentTypeKey (componentType);
		}

		public void SetIsSelected(bool isSelected)
		{
			AnimatorStateSaver.SetBool ("IsSelected", isSelected);
		}

		public void SetLocked(bool isLocked)
		{
			AnimatorStateSaver.SetBool ("IsLocked", isLocked);
		}

		/// <summary>
		/// A count of 0 hides both the badge and the label, but the label text is still set to "0".
		/// </summary>
		public void SetNewChildCount(ulong count)
		{
			_notificationImage.gameObject.SetActive (count != 0);
			_quantityTextLabel.gameObject.SetActive (count != 0);
			_quantityTextLabel.text = count.ToString ();
		}

		public void SetRequiredVehicleLevel (int level)
		{
			
		}

		public void SetCurrentVehicleLevel (int level)
		{
			
		}

		/// <summary>
		/// The stars widget waits whenever no cards remain, but the animator flag also needs level
		/// below max. At level 5 of max 5 with 0 remaining, the widget gets true and IsWaitUpgrade
		/// is false.
		/// </summary>
		public void SetRemainCardsToNextLevel (int count)
		{
			_remainCardsToNextLevel = count;
			_levelStarsWidget.SetIsWaitUpgrade (_remainCardsToNextLevel == 0);
			UpdateIsWaitUpgradeParameter ();
		}

		/// <summary>
		/// The label reads collected/required; with 3 collected and 10 required it shows "3/10".
		/// </summary>
		public void SetRequiredCardsToNextLevel (int count)
		{
			_requiredCardToNextLevel = count;
			UpdateRequiredCardsLabel ();
		}

		public void SetCollectedCardsToNextLevel (int count)
		{
			_collectedCardToNextLevel = count;
			UpdateRequiredCardsLabel ();
		}

		public void SetCurrentLevel (int level)
		{
			_currentLevel = level;
			_levelStarsWidget.SetCurrentLevel (level);
			UpdateIsMaxLevelParameter ();
			UpdateIsWaitUpgradeParameter ();
		}

		public void SetMaxLevel (int level)
		{
			_maxLevel = level;
			_levelStarsWidget.SetMaxLevel (level);
			UpdateIsMaxLevelParameter ();
			UpdateIsWaitUpgradeParameter ();
		}

		/// <summary>
		/// The arrow points one way when the stars sit in the left half of the UI root rect
		/// (normalized x below 0.5) and is mirrored on x otherwise. For example, x 0.3 gives scale
		/// (1, 1, 1) and x 0.7 gives (-1, 1, 1). The stars widget's target must be a
		/// TooltipTutorialTargetWidget.
		/// </summary>
		public ITooltipTutorialTarget GetVehicleComponentLevelBarTooltipTutorialTarget ()
		{
			var tutorialTarget = _levelStarsWidget.GetTooltipTutorialTarget () as TooltipTutorialTargetWidget;

			var starsBarPosition = _levelStarsWidget.transform.position;
			var screenRect = UGUIRoot.Instance.RectTransform.GetWorldRect ();
			var normalizedPosition = Rect.PointToNormalized (screenRect, starsBarPosition);
			var isLeft = normalizedPosition.x < 0.5f;

			tutorialTarget.ArrowNormalziedPosition = new Vector2 (0.5f, 0.85f);
			tutorialTarget.ArrowScale = isLeft ? new Vector3 (1, 1, 1) : new Vector3 (-1, 1, 1);
			tutorialTarget.ArrowAngle = 0f;

			return tutorialTarget;
		}

		private void UpdateRequiredCardsLabel ()
		{
			_requiredCardLabel.text = string.Format ("{0}/{1}", _collectedCardToNextLevel, _requiredCardToNextLevel);
		}

		private void UpdateIsMaxLevelParameter ()
		{	
			// This uses strict equality, so a current level above the max also leaves IsMaxLevel
			// false.
			AnimatorStateSaver.SetBool ("IsMaxLevel", _currentLevel == _maxLevel);
		}

		private void UpdateIsWaitUpgradeParameter ()
		{
			AnimatorStateSaver.SetBool ("IsWaitUpgrade", _currentLevel < _maxLevel && _remainCardsToNextLevel == 0);
		}

		private void OnSelectButtonCliked ()
		{
			if (SelectButtonClicked != null) 
			{
				SelectButtonClicked ();
			}
		}
	}
}
