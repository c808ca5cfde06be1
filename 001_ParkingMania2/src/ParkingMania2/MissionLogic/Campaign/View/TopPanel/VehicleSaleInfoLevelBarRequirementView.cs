using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Level bar that also shows the component upgrades the selected mission still asks for, as a
	/// count and as a second fill.
	/// </summary>
	public class VehicleSaleInfoLevelBarRequirementView : AbstractVehicleSaleInfoLevelBarView, IVehicleSaleInfoLevelBarRequirementView
	{
		[SerializeField]
		private Text _remainUpgradeComponentLabel;

		[SerializeField]
		private Image _remainLevelProgressImage;

		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoLevelBarRequirementPresenter(this);
		}

		public void SetRemainUpgradeComponentCount(int count)
		{
			_remainUpgradeComponentLabel.text = count.ToString();
		}

		public void SetRemainLevelProgress(float levelProgress)
		{
			_remainLevelProgressImage.fillAmount = levelProgress;
		}
	}
}
