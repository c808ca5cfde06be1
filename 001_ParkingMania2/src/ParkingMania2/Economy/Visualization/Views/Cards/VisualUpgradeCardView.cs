using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Cards;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Visual upgrade card: the upgrade's icon and name, found by car id and upgrade id, and the
	/// luxury it gives.
	/// </summary>
	public class VisualUpgradeCardView : AbstractCardView, IVisualUpgradeCardView
	{
		#region Fields

		[SerializeField]
		protected Image _iconImage;

		[SerializeField]
		protected LocalizedText _upgradeNameText;

		[SerializeField]
		protected TextMeshProUGUI _luxuryParameterLabel;

		private string _carId = string.Empty;
		private string _upgradeId = string.Empty;
		private UpgradeType _upgradeType;

		#endregion

		protected override IEntityPresenter CreatePresenter()
		{
			return new VisualUpgradeCardPresenter(this);
		}

		#region IAbstractVisualUpgradeCardView

		/// <summary>
		/// Each id setter refreshes the name and the icon, so the ids may arrive in either order.
		/// </summary>
		public void SetCarId(string carId)
		{
			_carId = carId;
			UpdateUpgradeNameText();
			UpdateIconImage();
		}

		public void SetUpgradeId(string upgradeId)
		{
			_upgradeId = upgradeId;
			UpdateUpgradeNameText();
			UpdateIconImage();
		}

		public void SetUpgradeType(UpgradeType upgradeType)
		{
			_upgradeType = upgradeType;
			UpdateIconImage();
		}

		public void SetUpgradeParams(VehicleParameters vehicleParameters)
		{
			// Always signed when non-zero: 5 becomes "+5", 0 stays "0".
			_luxuryParameterLabel.text = vehicleParameters.Luxury.ToString("+0;-0;0");
		}

		#endregion

		private void UpdateIconImage()
		{
			_iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetUpgradeIconSprite(_upgradeType, _carId + "_" + _upgradeId).Sprite;
		}

		private void UpdateUpgradeNameText()
		{
			_upgradeNameText.SourceString = GarageKeyBuilder.BuildVehicleUpgradeNameKey(_carId, _upgradeId);
		}
	}
}
