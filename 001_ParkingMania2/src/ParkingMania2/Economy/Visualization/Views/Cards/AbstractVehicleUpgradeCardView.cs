using ParkingMania2.Economy.Existing;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle component card: the component's icon (the car's own variant when there is one) and
	/// name, the luxury its level gives, over the card progress of the component.
	/// </summary>
	public abstract class AbstractVehicleUpgradeCardView : AbstractUpgradableCardView, IAbstractVehicleUpgradeCardView
	{
		#region Fields

		[SerializeField]
		protected Image _iconImage;

		[SerializeField]
		protected LocalizedText _componentNameText;

		[SerializeField]
		protected TextMeshProUGUI _luxuryParameterLabel;

		private string _carId = string.Empty;
		private VehicleComponentType _componentType;

		#endregion

		#region IAbstractVehicleUpgradeCardView

		public void SetCarId(string carId)
		{
			_carId = carId;
			UpdateIconImage();
		}

		public void SetUpgradeType(VehicleComponentType vehicleComponentType)
		{
			_componentType = vehicleComponentType;
			_componentNameText.SourceString = GarageKeyBuilder.BuildVehicleComponentTypeKey(vehicleComponentType);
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
			_iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetComponentIconSprite(_componentType, _carId).Sprite;
		}
	}
}
