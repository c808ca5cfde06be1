/*
 * Named live value for the current level index of one component type on the selected vehicle,
 * named after that component type.
 */
using System.Linq;

using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
	public class VehicleComponentLevelSelfExpression : SelfExpression<long>, IExpressionWithName
    {
        public VehicleComponentType VehicleComponentType; 

        public VehicleComponentLevelSelfExpression( VehicleComponentType vehicleComponentType )
        {
            VehicleComponentType = vehicleComponentType;
        }

        public string Name
        {
            get { return VehicleComponentType.ToString( ); }
        }

        public override long Value
        {
            get
            {
                // The first component of the matching type is used; if the vehicle has none, the
                // value is 0, the same as a component at level index 0.
                VehicleComponent comp = ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Components.FirstOrDefault( c => c.ComponentType == VehicleComponentType );
                return comp == null ? 0 : comp.Upgradable.CurrentLevelIndex;
            }
        }
    }
}
