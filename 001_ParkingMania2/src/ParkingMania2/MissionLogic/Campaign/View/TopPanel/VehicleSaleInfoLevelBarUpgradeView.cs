using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Level bar that also previews the component upgrades that can be made now, as a count and as
	/// a second fill.
	/// </summary>
	public class VehicleSaleInfoLevelBarUpgradeView : AbstractVehicleSaleInfoLevelBarView, IVehicleSaleInfoLevelBarUpgradeView
	{
		[SerializeField]
		private Text _canUpgradeComponentLabel;

		[SerializeField]
		private Image _canUpgradeLevelProgressImage;

		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoLevelBarUpgradePresenter(this);
		}

		public void SetCanUpgradeComponentCount(int count)
		{
			_canUpgradeComponentLabel.text = count.ToString();
		}

		public void SetCanUpgradeLevelProgress(float levelProgress)
		{
			_canUpgradeLevelProgressImage.fillAmount = levelProgress;
		}
	}
}
