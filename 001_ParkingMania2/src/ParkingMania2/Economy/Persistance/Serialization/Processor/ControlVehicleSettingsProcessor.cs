/*
 * Migrates loaded ControlVehicleSettings: when the stored _accelerometerEnabled flag is set, it
 * becomes the Accelerometer wheel control type and is then cleared, so the conversion happens once
 * and later saves carry only _typeControlWheel.
 */
using FullSerializer;
using ParkingMania2.Settings;
using System;

namespace ParkingMania2.Economy.Persistance.Serialization.Processor
{
	internal class ControlVehicleSettingsProcessor : fsObjectProcessor
	{
		public override bool CanProcess(Type type)
		{
			return typeof(ControlVehicleSettings).IsAssignableFrom(type);
		}

		public override void OnAfterDeserialize(Type storageType, ref object instance)
		{
			if (instance is ControlVehicleSettings)
			{
				ControlVehicleSettings controlVehicleSettings = (ControlVehicleSettings)instance;
				if (controlVehicleSettings._accelerometerEnabled)
				{
					controlVehicleSettings._typeControlWheel = EnumControlTypeControlWheel.Accelerometer;
					controlVehicleSettings._accelerometerEnabled = false;
				}
			}
		}
	}
}
