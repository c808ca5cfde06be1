/*
 * Holds one vehicle component's parameters as deserialized JSON text. The component type is parsed
 * to an enum on each read, while every other value is passed through unchanged as an expression
 * string for a caller to evaluate.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Config
{
	[fsObject]
	public struct CarComponentParameterInfo
	{
		public string component_type;
		public string mass;
		public string max_speed;
		public string engine_power;
		public string max_steer_angle;
		public string breaking_force;
		public string durability;

		public VehicleComponentType ComponentType
		{
			get
			{
				// Empty or unrecognized text yields VehicleComponentType.None.
				return ParseHelper.ParseEnumValue(component_type, VehicleComponentType.None);
			}
		}

		public string MassExpression
		{
			get { return mass; }
		}

		public string MaxSpeedExpression
		{
			get { return max_speed; }
		}

		public string EnginePowerExpression
		{
			get { return engine_power; }
		}

		public string MaxSteerAngleExpression
		{
			get { return max_steer_angle; }
		}

		public string BreakingForceExpression
		{
			get { return breaking_force; }
		}

		public string DurabilityExpression
		{
			get { return durability; }
		}
	}
}
