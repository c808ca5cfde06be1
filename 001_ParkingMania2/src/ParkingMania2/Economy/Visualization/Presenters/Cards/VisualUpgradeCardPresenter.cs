/*
 * Copies a visual upgrade's car id, upgrade id, type and parameters to the card view, then lets
 * the base card presenter fill the shared fields.
 */
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Visualization.Views.Cards;

namespace ParkingMania2.Economy.Visualization.Presenters.Cards
{
	/// <summary>
	/// Visual upgrade card: the upgrade's car, id, type and parameters.
	/// </summary>
	public class VisualUpgradeCardPresenter : AbstractCardPresenter<VisualUpgradeCard, IAbstractVisualUpgradeCardView>
	{
		public VisualUpgradeCardPresenter(IAbstractVisualUpgradeCardView view) : base(view)
		{
		}

		protected override void SetViewFields(VisualUpgradeCard model)
		{
			// model.Upgrade is read once and not null-checked, so the card must carry an upgrade.
			var upgrade = model.Upgrade;
			_view.SetCarId(upgrade.CarId);
			_view.SetUpgradeId(upgrade.UpgradeId);
			_view.SetUpgradeType(upgrade.UpgradeType);
			_view.SetUpgradeParams(upgrade.UpgradeParams);
			base.SetViewFields(model);
		}
	}
}
