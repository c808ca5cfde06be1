using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Level bar of a vehicle entry in the cars window.
	/// </summary>
	public class VehicleSaleInfoLevelBarGarageMenuView : AbstractVehicleSaleInfoLevelBarView, IVehicleSaleInfoLevelBarGarageMenuView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoLevelBarGarageMenuPresenter(this);
		}
	}
}
