/*
 * Tutorial that can start only while the selected vehicle shows as broken and its BrokenRemainTime
 * exceeds 59, so 60 qualifies and 59 does not.
 */
namespace ParkingMania2.Economy.Existing
{
    public class RepairTutorial : Tutorial
    {
        public RepairTutorial()
        {

        }

        public RepairTutorial(TutorialType tutorialType, bool isCompleted = false)
            : base(tutorialType, isCompleted)
        {

        }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart();  }
        }

        private bool InternalCanStart()
        {
            return PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.IsBrokenForGui
                && PlayerManager.Instance.Player.Garage.SelectedVehicleInfo.BrokenRemainTime > 59;
        }
    }
}
