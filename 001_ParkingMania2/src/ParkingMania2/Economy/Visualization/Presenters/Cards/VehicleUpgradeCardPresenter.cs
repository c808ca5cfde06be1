using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Presenters.Cards
{
	/// <summary>
	/// Vehicle component card: the component's car and type, the parameters of the level its
	/// cards lead to (the last level once maxed) and its card progress.
	/// </summary>
	public class VehicleUpgradeCardPresenter : AbstractUpgradableCardPresenter<VehicleUpgradeCard, IAbstractVehicleUpgradeCardView>
	{
		public VehicleUpgradeCardPresenter(IAbstractVehicleUpgradeCardView view) : base(view)
		{
		}

		protected override ICardUpgradable Upgradable
		{
			get { return _model.UpgradeCategory.Upgradable; }
		}

		protected override bool IsTargetLocked
		{
			get { return _model.UpgradeCategory.IsLocked; }
		}

		protected override void SetViewFields(VehicleUpgradeCard model)
		{
			var component = model.UpgradeCategory;
			_view.SetCarId(component.CarId);
			_view.SetUpgradeType(component.ComponentType);
			_view.SetUpgradeParams((component.Upgradable.NextLevel ?? component.Upgradable.LastLevel).LevelParams);
			base.SetViewFields(model);
		}
	}
}
