using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Missions.MissionMenu;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.Commands;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Missions.MissionMenu
{
	/// <summary>
	/// Button of one mission of the pack: its number, its localized description, the weight of its
	/// award with the extra award mark, and its start, lock and finish states.
	/// </summary>
	public class MissionMissionsMenuButtonView : AbstractMissionsMenuButtonView, IMissionMissionsMenuButtonView
	{
		[SerializeField] private TextMeshProUGUI _missionIndexLabel;
		[SerializeField] private LocalizedText _missionDescriptionText;
		[SerializeField] private Image _awardWeightImage;
		[SerializeField] private Image _extraAwardImage;
		[SerializeField] private Transform _tooltipTarget;

		#region ITooltipTarget implementation

		public Vector3g ScreenPosition
		{
			get
			{
				// A null camera treats the world position as screen space, as for an overlay
				// canvas; z is always 0.
				var screenPoint = RectTransformUtility.WorldToScreenPoint(null, _tooltipTarget.position);
				return new Vector3g(screenPoint.x, screenPoint.y, 0f);
			}
		}

		#endregion

		protected override IEntityPresenter CreatePresenter()
		{
			return new MissionMissionsMenuButtonPresenter(this);
		}

		/// <summary>
		/// The weight fills the award bar: 0 for the pack's smallest award, 1 for its largest.
		/// </summary>
		public void SetNormalizedAwardWeight(float weight, bool containsExtraAward)
		{
			_awardWeightImage.fillAmount = weight;
			_extraAwardImage.gameObject.SetActive(containsExtraAward);
		}

		public void SetMissionIndex(int index)
		{
			_missionIndexLabel.text = index.ToString();
		}

		public void SetMissionDescription(string sourceTextForLocalization)
		{
			_missionDescriptionText.SourceString = sourceTextForLocalization;
		}

		public void SetCanStart(ICommandData commandData)
		{
			AnimatorStateSaver.SetBool("CanStart", commandData.IsOk());
		}

		public void SetIsLocked(bool isLocked)
		{
			AnimatorStateSaver.SetBool("IsLocked", isLocked);
		}

		public void SetIsFinished(bool isFinished)
		{
			AnimatorStateSaver.SetBool("IsFinished", isFinished);
		}
	}
}
