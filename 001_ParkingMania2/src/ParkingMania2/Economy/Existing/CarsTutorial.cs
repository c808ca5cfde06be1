/*
 * Tutorial that, on start, looks for a vehicle belonging to a city state other than the active one
 * that can start at least one mission. It holds that vehicle in TutorialSelectVehicle until
 * completion clears it.
 */
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Missions;

namespace ParkingMania2.Economy.Existing
{
    public class CarsTutorial : Tutorial
    {
        public CarsTutorial()
        {

        }

        public CarsTutorial(TutorialType tutorialType, bool isCompleted = false)
            : base(tutorialType, isCompleted)
        {

        }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart();  }
        }

        [fsIgnore]
        public VehicleSaleInfo TutorialSelectVehicle { get; protected set; }

        public override void StartTutorial()
        {
            // Null when no state and vehicle pair qualifies.
            TutorialSelectVehicle = GetAnotherStateCanStartMissionVehicle();
            base.StartTutorial();
        }

        public override void CompleteTutorial()
        {
            TutorialSelectVehicle = null;
            base.CompleteTutorial();
        }

        private bool InternalCanStart()
        {
            return false;
        }

        private VehicleSaleInfo GetAnotherStateCanStartMissionVehicle()
        {
            var player = PlayerManager.Instance.Player;
            return
                player.City.States.Values.Where(s => (object) s != player.City.ActiveState)
                    .SelectMany(cityState => player.Garage.VehiclesSaleInfos.Where(v => (v.VehicleKind & cityState.VehicleKind) != 0))
                    .FirstOrDefault(v => CanStartAnyMissionWithVehicle(v));
        }

        private bool CanStartAnyMissionWithVehicle(VehicleSaleInfo vehicleSaleInfo)
        {
            return vehicleSaleInfo.VehicleOrientiedMissionCount() > 0;
        }
    }
}
