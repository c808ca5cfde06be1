using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Level bar of a vehicle shown in dialogs and tooltips.
	/// </summary>
	public class VehicleSaleInfoLevelBarView : AbstractVehicleSaleInfoLevelBarView, IVehicleSaleInfoLevelBarView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoLevelBarPresenter(this);
		}
	}
}
