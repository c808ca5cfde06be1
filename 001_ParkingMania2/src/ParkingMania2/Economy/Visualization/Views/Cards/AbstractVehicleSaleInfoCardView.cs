using ParkingMania2.Economy.Existing;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle card: the vehicle's icon and name from its id, its level stars and its store
	/// luxury, over the card progress of the vehicle.
	/// </summary>
	public abstract class AbstractVehicleSaleInfoCardView : AbstractUpgradableCardView, IAbstractVehicleSaleInfoCardView
	{
		#region Fields

		[SerializeField]
		protected Image _iconImage;

		[SerializeField]
		protected LocalizedText _vehicleNameText;

		[SerializeField]
		protected LevelStarsWidget _levelStarsWidget;

		[SerializeField]
		protected TextMeshProUGUI _luxuryParameterLabel;

		#endregion

		#region IAbstractVehicleSaleInfoCardView

		public void SetCarId(string carId)
		{
			_iconImage.sprite = UGUIRoot.Instance.SpriteManager.GetCarIconSpriteById(carId).Sprite;
			_vehicleNameText.SourceString = GarageKeyBuilder.BuildVehicleNameKey(carId);
		}

		/// <summary>
		/// One star per vehicle level, filled up to the level reached.
		/// </summary>
		public void SetVehicleObject(VehicleSaleInfo vehicle)
		{
			_levelStarsWidget.SetMaxLevel(vehicle.Upgradable.MaxLevel);
			_levelStarsWidget.SetCurrentLevel(vehicle.Upgradable.CurrentLevelIndex);
		}

		public void SetStoreVehicleParams(VehicleParameters vehicleParameters)
		{
			// Always signed when non-zero: 5 becomes "+5", 0 stays "0".
			_luxuryParameterLabel.text = vehicleParameters.Luxury.ToString("+0;-0;0");
		}

		#endregion
	}
}
