/*
 * Tutorial that points at a new upgrade on the selected vehicle. CanStart runs the same search
 * that StartTutorial stores in SelectVehicleUpgrade, and CompleteTutorial clears it.
 */
using System.Linq;
using FullSerializer;

namespace ParkingMania2.Economy.Existing
{
    public class CustomizeUpgradeTutorial : Tutorial
    {
        public CustomizeUpgradeTutorial()
        {

        }

        public CustomizeUpgradeTutorial(TutorialType tutorialType, bool isCompleted = false)
            : base(tutorialType, isCompleted)
        {

        }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart(); }
        }

        [fsIgnore]
        public VehicleUpgrade SelectVehicleUpgrade { get; protected set; }

        public override void StartTutorial()
        {
            SelectVehicleUpgrade = GetNewVehicleUpgrade();
            base.StartTutorial();
        }

        public override void CompleteTutorial()
        {
            SelectVehicleUpgrade = null;
            base.CompleteTutorial();
        }

        private bool InternalCanStart()
        {
            return GetNewVehicleUpgrade() != null;
        }

        private VehicleUpgrade GetNewVehicleUpgrade()
        {
            var player = PlayerManager.Instance.Player;
            return
                player.Garage.SelectedVehicleInfo.UpgrageCategories.Where(category => category.NewCount > 0)
                    .SelectMany(cat => cat.Upgrades)
                    .FirstOrDefault(u => u.NewCount > 0);
        }
    }
}
