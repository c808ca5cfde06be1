using ParkingMania2.MissionLogic.Campaign.Commands;
using System;
using System.Collections.Generic;

namespace ParkingMania2.Economy.Existing {

    /// <summary>
    /// Garage holding the vehicles for sale and the selected vehicle.
    /// </summary>
    public interface IGarage {
        List<VehicleSaleInfo> VehiclesSaleInfos { get; }

        VehicleSaleInfo SelectedVehicleInfo { get; }

        event Action<VehicleSaleInfo, EventArgs> SelectedVehicleChanged;

        /// <summary>
        /// Gives two values, the previous selection and the new one.
        /// </summary>
        event Action<VehicleSaleInfo, VehicleSaleInfo> VehicleInfoSelectionChanged;

        event Action<VehicleSaleInfo> VehiclePurchased;

        VehicleSaleInfo GetVehicleById(string vehicleId);

        bool HasVehicle(string vehicleId);

        void SetSelectedVehicleInfo(VehicleSaleInfo vehicleInfo);

        /// <summary>
        /// Returns a command result that says whether freeride can start.
        /// </summary>
        CommandResult CanStartFreeride();
    }

}
