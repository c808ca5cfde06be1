/*
 * Contract for a garage of vehicle sale records with one selected record. It exposes the
 * selection, per-kind totals of upgraded components, vehicle events, notification counters and
 * availability checks for freeride, upgrade and repair.
 */
using System;
using System.Collections.Generic;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Existing
{
    public interface IGarage
    {
        List<VehicleSaleInfo> VehiclesSaleInfos { get; set; }
        VehicleSaleInfo SelectedVehicleInfo { get; set; }
        int TotalAnyComponentUpgraded { get; set; }
        int TotalLightweightComponentUpgraded { get; set; }
        int TotalPickupComponentUpgraded { get; set; }

        event Action<int> TotalAnyComponentUpgradedChanged;
        event Action<int> TotalLightweightComponentUpgradedChanged;
        event Action<int> TotalPickupComponentUpgradedChanged;

        event Action<VehicleSaleInfo, Geometry.Primitives.Vector3g, float> VehicleBeforePositionChanged;
        event Action<VehicleSaleInfo> VehiclePurchased;
        event Action<VehicleSaleInfo> VehicleUnlocked;

        event Action<VehicleSaleInfo, VehicleSaleInfo> VehicleInfoSelectionChanged;
        event Action<VehicleSaleInfo, EventArgs> SelectedVehicleChanged;
        event Action<VehicleSaleInfo, EventArgs> SelectedVehicleParamsChanged;
        event Action<VehicleSaleInfo, EventArgs> SelectedVehicleIsBrokenChanged;

        VehicleParameters MaxGarageVehicleParams { get; }
        VehicleParameters MinGarageVehicleParams { get; }

        /// <summary>
        /// The counting methods take an optional vehicle. Passing null means the currently selected
        /// vehicle.
        /// </summary>
        ulong GetNewCarsCount(bool withMissions = false);
        ulong GetNewUpgradeCount(VehicleSaleInfo vehicleSaleInfo = null);
        ulong GetPossibleUpgradeCount(VehicleSaleInfo vehicleSaleInfo = null);
        ulong GetNewCustomizeCount(VehicleSaleInfo vehicleSaleInfo = null);
        ulong GetGarageNotificationCount();

        void UnlockVehicleUpgrade(UpgradeType upgradeType);

        /// <summary>
        /// Changes the selection and raises VehicleInfoSelectionChanged with the new record first
        /// and the old one second.
        /// </summary>
        void SetSelectedVehicleInfo(VehicleSaleInfo vehicleInfo);
        VehicleSaleInfo GetVehicleById(string vehicleId);

        event Action<CommandResult> CanStartFreerideChanged;
        /// <summary>
        /// In Garage, this event reports the upgrade command's availability.
        /// </summary>
        event Action<CommandResult> CanBuySelectedVehicleChanged;
        event Action<CommandResult> CanRepairSelectedVehicleChanged;
        CommandResult CanUpgradeSelectedVehicle();
        CommandResult CanRepairSelectedVehicle();
        CommandResult CanStartFreeride();

        bool HasVehicle(string playerSelectedCar);
    }
}
