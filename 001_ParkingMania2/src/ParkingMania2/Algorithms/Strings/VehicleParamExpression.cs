/*
 * Evaluates to one parameter of the selected vehicle, looked up by the configured parameter type
 * in the vehicle's parameter set on every call.
 */
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Algorithms.Strings
{
	public class VehicleParamExpression : AbstractExpession<long>
	{
        private VehicleParameterType _vehicleParamType;

        public VehicleParamExpression( VehicleParameterType vehicleParamType )
        {
            _vehicleParamType = vehicleParamType;
        }

        public override long Evaluate()
        {
            VehicleSaleInfo vehicleInfo = ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
            return vehicleInfo.VehicleParams.GetParameter( _vehicleParamType );
        }
    }
}
