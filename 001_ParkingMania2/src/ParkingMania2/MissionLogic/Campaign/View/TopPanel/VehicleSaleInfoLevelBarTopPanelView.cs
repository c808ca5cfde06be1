using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Presenter.TopPanel;

namespace ParkingMania2.MissionLogic.Campaign.View.TopPanel
{
	/// <summary>
	/// Level bar of the selected vehicle in the top panel.
	/// </summary>
	public class VehicleSaleInfoLevelBarTopPanelView : AbstractVehicleSaleInfoLevelBarView, IVehicleSaleInfoLevelBarTopPanelView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoLevelBarTopPanelPresenter(this);
		}
	}
}
