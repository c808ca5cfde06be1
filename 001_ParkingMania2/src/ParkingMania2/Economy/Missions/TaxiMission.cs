/*
 * Models a taxi mission for light vehicles: passengers are loaded into the vehicle when the
 * mission starts and unloaded when it finishes, whether or not it succeeded. A custom start
 * command adds a capacity check to the base freeride checks, refusing to start when the vehicle
 * cannot hold the passengers. Like deliveries, the mission registers on its Destination during
 * Initialize and leaves it in Uninitialize.
 */
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ICommand = ParkingMania2.MissionLogic.Campaign.ICommand;

namespace ParkingMania2.Economy.Missions
{
    /// <summary>
    /// Taxi ride: the passengers board at StartPlace and leave the vehicle when it finishes at
    /// Destination.
    /// </summary>
    [fsObject]
    public class TaxiMission : AbstractFreerideMission
    {
        public TaxiMission()
        {
        }

        public TaxiMission(Difficulty difficulty, ParkingPlace start, ParkingPlace destination, ItemQuantity passangers,
            IAward award, float timeLimit, float damageLimit, float expireTimeLimit)
            : base(difficulty, start, award, timeLimit, damageLimit, expireTimeLimit)
        {
            Destination = destination;
            Passangers = passangers;
        }

        [fsIgnore]
        public ItemQuantity Passangers { get; set; }

        [fsIgnore]
        public string MoneyExpression { get; set; }

        [fsIgnore]
        public string ExperienceExpression { get; set; }

        public override VehicleKind VehicleKind
        {
            get { return VehicleKind.LightWeight; }
        }

        public override FreerideMissionType FreerideMissionType
        {
            get { return FreerideMissionType.Taxi; }
        }

        protected override void Start(VehicleSaleInfo selectedVehicleSaleInfo, float currentTime)
        {
            base.Start(selectedVehicleSaleInfo, currentTime);
            // Runs after base.Start, so Vehicle is read once the base start has run; a clone is
            // added so the vehicle receives a separate copy rather than the mission's own
            // Passangers object.
            if (Vehicle != null && Passangers != null)
                Vehicle.Add(Passangers.Clone());
        }

        public override void Finish(bool completed)
        {
            // Unlike DeliveryMission, completed is not checked, so passengers are unloaded on
            // failure too; IsActive is read before base.Finish, and a fresh clone of the same
            // quantity is removed.
            if (IsActive && Vehicle != null && Passangers != null)
                Vehicle.Remove(Passangers.Clone());
            base.Finish(completed);
        }

        public override bool Initialize()
        {
            if (!base.Initialize())
                return false;

            if (Destination != null)
                Destination.AddMission(this);
            return true;
        }

        public override bool Uninitialize()
        {
            if (!base.Uninitialize())
                return false;

            if (Destination != null)
                Destination.RemoveMission(this);
            return true;
        }

        protected override ICommand CreateStartCommand()
        {
            return new TaxiMissionStartCommand(this);
        }

        /// <summary>
        /// Also needs room for the passengers.
        /// </summary>
        protected class TaxiMissionStartCommand : FreerideMissionStartCommand
        {
            public TaxiMissionStartCommand(TaxiMission mission) : base(mission)
            {
            }

            public override ICommandData CanInternalExecute(VehicleSaleInfo vehicleSaleInfo)
            {
                var result = base.CanInternalExecute(vehicleSaleInfo);
                // _mission is the TaxiMission passed to the constructor, so the cast holds.
                var passangers = ((TaxiMission) _mission).Passangers;
                // The capacity check runs only when the base checks passed, so an earlier failure
                // status is returned unchanged; with no passengers the base result stands.
                if (result.IsOk() && passangers != null && !vehicleSaleInfo.CanAdd(passangers))
                    return CommandData.GetData(CommandStatus.NotEnoughSpace);
                return result;
            }
        }
    }
}
