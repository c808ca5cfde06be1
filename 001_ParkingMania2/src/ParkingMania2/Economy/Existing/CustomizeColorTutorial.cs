/*
 * Tutorial that highlights a newly available colour on the selected vehicle. CanStart runs the
 * same search that StartTutorial stores, so it starts only when a colour is found, and the colour
 * is held until completion clears it.
 */
using System.Linq;
using FullSerializer;

namespace ParkingMania2.Economy.Existing
{
    public class CustomizeColorTutorial : Tutorial
    {
        public CustomizeColorTutorial()
        {

        }

        public CustomizeColorTutorial(TutorialType tutorialType, bool isCompleted = false)
            : base(tutorialType, isCompleted)
        {

        }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart();  }
        }

        [fsIgnore]
        public VehicleUpgradeColor SelectVehicleUpgradeColor { get; protected set; }

        public override void StartTutorial()
        {
            SelectVehicleUpgradeColor = GetNewVehicleUpgradeColor();
            base.StartTutorial();
        }

        public override void CompleteTutorial()
        {
            SelectVehicleUpgradeColor = null;
            base.CompleteTutorial();
        }

        private bool InternalCanStart()
        {
            return GetNewVehicleUpgradeColor() != null;
        }

        private VehicleUpgradeColor GetNewVehicleUpgradeColor()
        {
            var player = PlayerManager.Instance.Player;
            // Categories and upgrades are filtered on NewCount > 0 first. Only VehicleSkin
            // upgrades contribute colours, and the first colour that is neither locked nor already
            // shown wins; otherwise the result is null.
            return
                player.Garage.SelectedVehicleInfo.UpgrageCategories.Where(category => category.NewCount > 0)
                    .SelectMany(cat => cat.Upgrades)
                    .Where(u => u.NewCount > 0 && u is VehicleSkin)
                    .Cast<VehicleSkin>()
                    .SelectMany(s => s.Colors)
                    .FirstOrDefault(c => !c.IsLocked && !c.IsShowed);
        }
    }
}
