/*
 * Named live value for one parameter of the currently selected vehicle, named after the parameter
 * type's enum name.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
	public class VehicleParamSelfExpression : SelfExpression<long>, IExpressionWithName
	{
        /// <summary>
        /// This field is public and writable, so changing it after construction changes both Name
        /// and Value.
        /// </summary>
        public VehicleParameterType VehicleParamType;

        public VehicleParamSelfExpression( VehicleParameterType vehicleParamType )
        {
            VehicleParamType = vehicleParamType;
        }

        public string Name
        {
            get { return VehicleParamType.ToString( ); }
        }

        public override long Value
        {
            get {
                VehicleSaleInfo vehicleInfo = ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
                return vehicleInfo.VehicleParams.GetParameter( VehicleParamType );
            }
        }
    }
}
