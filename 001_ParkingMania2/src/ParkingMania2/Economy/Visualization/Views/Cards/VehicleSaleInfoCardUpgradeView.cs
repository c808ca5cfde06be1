using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle card of the upgrade confirmation dialog, where its progress plays the level up.
	/// </summary>
	public class VehicleSaleInfoCardUpgradeView : AbstractVehicleSaleInfoCardView, IVehicleSaleInfoCardUpgradeView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoCardPresenter(this);
		}
	}
}
