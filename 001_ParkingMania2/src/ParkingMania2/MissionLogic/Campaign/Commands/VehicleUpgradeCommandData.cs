/*
 * Data for a vehicle upgrade check, carrying the upgrade id and its parameters under a status
 * chosen by the caller.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Events;


namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class VehicleUpgradeCommandData : CommandData
	{
		public string UpgradeId { get; protected set; }
		public VehicleParameters UpgradeParams { get; protected set; }

		public VehicleUpgradeCommandData(string upgradeId, VehicleParameters upgradeParams, CommandStatus commandStatus) : base(commandStatus)
		{
			UpgradeId = upgradeId;
			UpgradeParams = upgradeParams;
		}

		public override int GetHashCode()
		{
			// The hash and Equals use the status and the parameters but not UpgradeId, so two
			// upgrades with equal parameters compare equal.
			return (int)CommandStatus ^ UpgradeParams.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			VehicleUpgradeCommandData vehicleUpgradeCommandData = obj as VehicleUpgradeCommandData;
			if (vehicleUpgradeCommandData != null)
			{
				return base.Equals(obj) && UpgradeParams.Equals(vehicleUpgradeCommandData.UpgradeParams);
			}

			return false;
		}
	}
}
