/*
 * Named live value for the highest level index among all components of the selected vehicle.
 */
using System.Linq;

using ParkingMania2.Economy;

namespace ParkingMania2.Algorithms.Strings
{
	public class VehicleComponentMaxLevelSelfExpression : SelfExpression<long>, IExpressionWithName
	{
        public VehicleComponentMaxLevelSelfExpression( )
        {
        }

        public string Name
        {
            get { return "vehicle_component_max_level"; }
        }

        public override long Value
        {
            get
            {
                // LINQ Max over an empty component sequence throws InvalidOperationException.
                return ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Components.Max( c => c.Upgradable.CurrentLevelIndex );
            }
        }
    }
}
