using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Cards;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI;
using ParkingMania2.Vehicles.Upgrades;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Skin colour card: the skin's icon and name, the luxury it gives, and a swatch painted in
	/// the colour.
	/// </summary>
	public class SkinColorCardView : AbstractCardView, ISkinColorCardView
	{
		#region Fields

		[SerializeField]
		protected Image _iconImage;

		[SerializeField]
		protected LocalizedText _upgradeNameText;

		[SerializeField]
		protected TextMeshProUGUI _luxuryParameterLabel;

		[SerializeField]
		protected Image _colorImage;

		private string _carId = string.Empty;
		private string _upgradeId = string.Empty;
		private UpgradeType _upgradeType;

		#endregion

		protected override IEntityPresenter CreatePresenter()
		{
			return new SkinColorCardPresenter(this);
		}

		#region IAbstractSkinColorCardView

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

		/// <summary>
		/// The swatch takes the skin's button colour at the index, made opaque, as the garage's
		/// colour swatches do; a skin object that is not a SkinUpgrade leaves it unchanged.
		/// </summary>
		public void SetColorIndex(int colorIndex)
		{
			SkinColorCard card = EntityContainer.Instance.GetModelById<SkinColorCard>(Id);
			SkinUpgrade skinObject = WorldContainer.Instance.GetVehicleUpgradeObjectPrefab(card.Color.VehicleSkin.Id) as SkinUpgrade;
			if (skinObject != null)
			{
				Color color = skinObject.ButtonColors[colorIndex];
				color.a = 1f;
				_colorImage.color = color;
			}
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
