/*
 * Expression that checks whether the garage's selected vehicle has the given id and yields command
 * data rather than a bool: RequiredOk on a match, IncorrectVehicle otherwise. The nested command
 * data carries a key equal to the expression's name, so a result can be tied back to its check.
 */
using ParkingMania2.Economy;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Algorithms.Strings
{
    public class VehicleIsSelected : AbstractExpession<ICommandData>, IExpressionWithName
    {
        private string _vehicleId;

        public VehicleIsSelected(string vehicleId)
        {
            _vehicleId = vehicleId;
        }

        public string VehicleId
        {
            get { return _vehicleId; }
        }

        public string Name
        {
            get { return "is_selected_" + _vehicleId; }
        }

        public override ICommandData Evaluate()
        {
            // UnknownError is only a starting status; both branches below overwrite it.
            VehicleIsSelectedCommandData commandData = new VehicleIsSelectedCommandData(CommandStatus.UnknownError, _vehicleId);
            // This is an ordinal, case-sensitive comparison; a null id matches only a null
            // selected id.
            if (string.Equals(ParkingMania2.Economy.PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.Id, _vehicleId))
            {
                commandData.SetCommandStatus(CommandStatus.RequiredOk);
            }
            else
            {
                commandData.SetCommandStatus(CommandStatus.IncorrectVehicle);
            }
            return commandData;
        }

        public class VehicleIsSelectedCommandData : CommandData, ICommandDataWithKey
        {
            private string _vehicleId;

            public VehicleIsSelectedCommandData(CommandStatus commandStatus, string vehicleId)
                : base(commandStatus)
            {
                _vehicleId = vehicleId;
            }

            public string Key
            {
                // The same text as the outer Name, so a command result and its expression share
                // one key.
                get { return "is_selected_" + _vehicleId; }
            }
        }
    }
}
