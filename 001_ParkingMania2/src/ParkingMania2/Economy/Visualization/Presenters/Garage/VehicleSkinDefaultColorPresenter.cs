/*
 * Presents the default-color skin option. It matches the custom-color presenter except for its
 * view and presenter interfaces. Any binding between the VehicleUpgradeColor model and
 * IVehicleSkinDefaultColorView comes from AbstractVehicleSkinColorPresenter.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Garage;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
public class VehicleSkinDefaultColorPresenter : AbstractVehicleSkinColorPresenter<VehicleUpgradeColor, IVehicleSkinDefaultColorView>, IVehicleSkinDefaultColorPresenter
{
/// <summary>
/// The view is handed straight to the base constructor, which keeps it for the base binding logic.
/// </summary>
public VehicleSkinDefaultColorPresenter(IVehicleSkinDefaultColorView view) : base(view) {
}
}
}
