/*
 * After FullSerializer rebuilds a City, discards all loaded entries in States and leaves exactly
 * one fresh CityState for VehicleKind.Universal, so per-kind state is never restored from saved
 * data.
 */
using FullSerializer;
using ParkingMania2.Economy.Existing;
using System;

namespace ParkingMania2.Economy.Persistance.Serialization.Processor
{
	internal class CityProcessor : fsObjectProcessor
	{
		public override bool CanProcess(Type type)
		{
			return typeof(City).IsAssignableFrom(type);
		}

		public override void OnAfterDeserialize(Type storageType, ref object instance)
		{
			if (instance is City)
			{
				City city = (City)instance;
				city.States.Clear();
				if (!city.States.ContainsKey(VehicleKind.Universal))
				{
					city.States[VehicleKind.Universal] = new CityState(VehicleKind.Universal);
				}
			}
		}
	}
}
