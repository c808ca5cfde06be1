using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Cards;
using ParkingMania2.Vehicles.Upgrades;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Skin colour card: shown as a visual upgrade card (the skin's icon, name and luxury), with a
	/// swatch painted in the colour.
	/// </summary>
	public class SkinColorCardView : VisualUpgradeCardView, ISkinColorCardView
	{
		#region Fields

		[SerializeField]
		protected Image _colorImage;

		#endregion

		protected override IEntityPresenter CreatePresenter()
		{
			return new SkinColorCardPresenter(this);
		}

		#region IAbstractSkinColorCardView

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
	}
}
