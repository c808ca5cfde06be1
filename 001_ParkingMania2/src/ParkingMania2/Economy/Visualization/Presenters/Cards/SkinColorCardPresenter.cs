using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Presenters.Cards
{
	/// <summary>
	/// Skin colour card: the skin (car, id, type, parameters) and the colour's index in it.
	/// </summary>
	public class SkinColorCardPresenter : AbstractCardPresenter<SkinColorCard, IAbstractSkinColorCardView>
	{
		public SkinColorCardPresenter(IAbstractSkinColorCardView view) : base(view)
		{
		}

		protected override void SetViewFields(SkinColorCard model)
		{
			var skin = model.Color.VehicleSkin;
			_view.SetCarId(skin.CarId);
			_view.SetUpgradeId(skin.UpgradeId);
			_view.SetUpgradeType(skin.UpgradeType);
			_view.SetUpgradeParams(skin.UpgradeParams);
			_view.SetColorIndex(model.Color.Index);
			base.SetViewFields(model);
		}
	}
}
