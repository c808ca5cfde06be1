using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle component card of the store and suitcases.
	/// </summary>
	public class VehicleUpgradeCardView : AbstractVehicleUpgradeCardView, IVehicleUpgradeCardView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleUpgradeCardPresenter(this);
		}
	}
}
