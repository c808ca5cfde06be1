/*
 * Sale info panel of the selected garage vehicle. It shows health, gasoline, name, money cost and
 * the purchase, broken and lock state, and it takes several vehicle parameter sets. A speed-up
 * repair button is exposed both as an event and as a button object.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views;
using System;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    public interface IVehicleSaleInfoGarageView : IView
    {
        event Action SpeedUpRepairButtonClicked;

        IViewButton SpeedUpRepairButton { get; }

        void SetHealth(float health);

        void SetGasoline(float gasoline);

        /// <summary>
        /// The garage min and max, store, and absolute min and max parameter sets each have their
        /// own setter.
        /// </summary>
        void SetGarageMinVehicleParams(VehicleParameters minGarageVehicleParams);

        void SetGarageMaxVehicleParams(VehicleParameters maxGarageVehicleParams);

        void SetStoreVehicleParams(VehicleParameters storeVehicleParams);

        void SetMinVehicleParams(VehicleParameters minVehicleParams);

        void SetMaxVehicleParams(VehicleParameters maxVehicleParams);

        /// <summary>
        /// Takes the old and new parameters with an isChangeOrInit flag; the upgrade setter below
        /// follows the same pattern.
        /// </summary>
        void SetVehicleParams(VehicleParameters oldVehicleParams, VehicleParameters newVehicleParams,
            bool isChangeOrInit);

        void SetVehicleUpgradeParameters(VehicleParameters vehicleParameters, VehicleParameters vehicleUpgradeParameters,
            bool isChangeOrInit);

        void SetIsVehicleParamsVisible(bool isVisible);

        void SetIsSelected(bool selected);

        void SetVehicleName(string name);

        void SetMoneyCost(long moneyCost);

        void SetIsPurchased(bool isPurchased);

        void SetIsBroken(bool isBroken);

        void SetBrokenTotalTime(float time);

        void SetBrokenRemainTime(float time);

        void SetLocked(bool isLocked);
    }
}
