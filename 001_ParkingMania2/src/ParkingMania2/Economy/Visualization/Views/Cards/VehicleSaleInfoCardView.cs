using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Vehicle card of the store, suitcases and purchase dialog.
	/// </summary>
	public class VehicleSaleInfoCardView : AbstractVehicleSaleInfoCardView, IVehicleSaleInfoCardView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoCardPresenter(this);
		}
	}
}
