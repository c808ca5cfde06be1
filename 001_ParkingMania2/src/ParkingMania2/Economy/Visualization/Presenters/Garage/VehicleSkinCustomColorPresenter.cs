/*
 * Presents a custom-color skin choice in the garage. It adds nothing of its own: all behaviour
 * comes from AbstractVehicleSkinColorPresenter, specialised for VehicleUpgradeColor models and the
 * custom-color view interface.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.Economy.Visualization.Presenters.Garage
{
public class VehicleSkinCustomColorPresenter : AbstractVehicleSkinColorPresenter<VehicleUpgradeColor, Views.Garage.IVehicleSkinCustomColorView>, IVehicleSkinCustomColorPresenter
{
public VehicleSkinCustomColorPresenter(Views.Garage.IVehicleSkinCustomColorView view) : base(view) {
}
}
}
