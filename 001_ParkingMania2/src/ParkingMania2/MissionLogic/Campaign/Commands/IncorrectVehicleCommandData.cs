/*
 * Data for the IncorrectVehicle status that also carries the current and the required vehicle
 * kinds. A change in either kind therefore counts as a new result in
 * AbstractCommand.SetCanExecute.
 */
using ParkingMania2.Economy.Existing;


namespace ParkingMania2.MissionLogic.Campaign.Commands
{
	public class IncorrectVehicleCommandData : CommandData
	{
		public VehicleKind CurrentVehicleKind { get; protected set; }
		public VehicleKind RequiredVehicleKind { get; protected set; }

		public IncorrectVehicleCommandData(VehicleKind currentVehicleKind, VehicleKind requiredVehicleKind) : base(CommandStatus.IncorrectVehicle)
		{
			CurrentVehicleKind = currentVehicleKind;
			RequiredVehicleKind = requiredVehicleKind;
		}

		public override int GetHashCode()
		{
			// XOR of the status and both kinds. Swapping current and required gives the same hash,
			// which only causes a collision, because Equals still tells the two apart.
			return base.GetHashCode() ^ (int)CurrentVehicleKind ^ (int)RequiredVehicleKind;
		}

		public override bool Equals(object obj)
		{
			IncorrectVehicleCommandData incorrectVehicleCommandData = obj as IncorrectVehicleCommandData;
			if (incorrectVehicleCommandData != null)
			{
				return base.Equals(obj) && (CurrentVehicleKind.Equals(incorrectVehicleCommandData.CurrentVehicleKind) && RequiredVehicleKind.Equals(incorrectVehicleCommandData.RequiredVehicleKind));
			}

			return false;
		}
	}
}
