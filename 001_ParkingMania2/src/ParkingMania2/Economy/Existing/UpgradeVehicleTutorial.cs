/*
 * Decides whether the upgrade tutorial can run, picks which component of the player's selected
 * vehicle it points at, and on a first run gives the player a special suitcase holding the card
 * that component needs. CanStart and StartTutorial both go through GetCanUpgradeVehicleComponent,
 * which finds nothing once the selected mission's component-upgraded expression is missing or
 * already evaluates OK. The suitcase is added on start and removed on completion, and completion
 * sets IsSuitcaseAlreadyGifted so later starts give no suitcase. The selected component and
 * suitcase are marked fsIgnore, while IsSuitcaseAlreadyGifted has no such mark.
 */
using System.Linq;
using FullSerializer;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.MissionLogic.Campaign;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Existing
{
    public class UpgradeVehicleTutorial : Tutorial, ITutorialWithSuitcase
    {
        public UpgradeVehicleTutorial() { }

        public UpgradeVehicleTutorial(TutorialType tutorialType, bool isCompleted = false) : base(tutorialType, isCompleted) { }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart(); }
        }

        /// <summary>
        /// Skipping is refused only while an award suitcase is held, which is between a first-run
        /// start and completion; before start and after completion the suitcase is null.
        /// </summary>
        public override bool CanSkip
        {
            get { return TutorialAwardSuitcase == null; }
        }

        [fsIgnore]
        public VehicleComponent TutorialSelectVehicleComponent { get; protected set; }

        [fsIgnore]
        public Suitcase TutorialAwardSuitcase { get; protected set; }

        public bool IsSuitcaseAlreadyGifted { get; set; }
        
        public override void StartTutorial()
        {
            // Relies on CanStart having just returned true; on a first run a null component would
            // be dereferenced on the next lines.
            TutorialSelectVehicleComponent = GetCanUpgradeVehicleComponent();

            if (IsSuitcaseAlreadyGifted == false)
            {
                // A locked component takes the card from its vehicle's purchase, and an unlocked
                // one takes it from its own purchase.
                var itemQuantity = TutorialSelectVehicleComponent.IsLocked == false ? TutorialSelectVehicleComponent.CardPurchase.Card : TutorialSelectVehicleComponent.Vehicle.CardPurchase.Card;
                TutorialAwardSuitcase = PlayerManager.Instance.Player.CreateSpecialSuitcase(itemQuantity);
            }

            // Skipped when the suitcase was already gifted or when CreateSpecialSuitcase returned
            // null.
            if (TutorialAwardSuitcase != null)
            {
                PlayerManager.Instance.Player.AddSuitcase(TutorialAwardSuitcase);
            }

            base.StartTutorial();
        }

        public override void CompleteTutorial()
        {
            TutorialSelectVehicleComponent = null;

            if (TutorialAwardSuitcase != null)
            {
                PlayerManager.Instance.Player.RemoveSuitcase(TutorialAwardSuitcase);
                TutorialAwardSuitcase = null;
            }

            // Set even when no suitcase was created, so any later StartTutorial skips the gift.
            IsSuitcaseAlreadyGifted = true;
            base.CompleteTutorial();
        }

        private bool InternalCanStart()
        {
            var canUpgradeVehicleComponent = GetCanUpgradeVehicleComponent();
            return canUpgradeVehicleComponent != null;
        }

        /// <summary>
        /// Returns null when no mission is selected or the mission's upgrade goal is absent or
        /// already met. Otherwise it makes three passes in priority order: a component that can
        /// upgrade right now, then a locked component whose level matches a vehicle that can
        /// upgrade now, then one blocked only by missing items or a locked category.
        /// </summary>
        private VehicleComponent GetCanUpgradeVehicleComponent()
        {
            var tutorialMission = FsmHelper.FsmInfo.SelectedMissionState.Mission;
            if (tutorialMission == null)
            {
                return null;
            }

            var equation = tutorialMission.GetVehicleComponentUpgradedNodeExpression();
            // A missing expression or one that already evaluates OK leaves nothing to teach, so
            // the tutorial cannot start.
            if (equation == null || equation.Evaluate().IsOk())
            {
                return null;
            }

            var car = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
            return 
                car.Components.FirstOrDefault(c => CanImmediateUpgradeVehicleComponent(c)) ??
                car.Components.FirstOrDefault(c => CanImmediateUnlockVehicleComponent(c)) ??
                car.Components.FirstOrDefault(c => CanUpgradeOrUnlockVehicleComponent(c));
        }

        private bool CanImmediateUpgradeVehicleComponent(VehicleComponent vehicleComponent)
        {
            return vehicleComponent.CanUpgrade().IsOk();
        }

        private bool CanImmediateUnlockVehicleComponent(VehicleComponent vehicleComponent)
        {
            var vehicleSaleInfo = vehicleComponent.Vehicle;
            if (vehicleComponent.IsLocked && vehicleSaleInfo.CanUpgrade().IsOk())
            {
                var currentLevelIndex = vehicleSaleInfo.Upgradable.CurrentLevelIndex;

                // Maps UnlockLevel to a level index. UnlockLevel 3 gives 2, and 0 or 1 both give
                // 0; the component qualifies when the vehicle's CurrentLevelIndex equals that
                // value.
                var componentLevelIndex = System.Math.Max(0, vehicleComponent.UnlockLevel - 1);

                return componentLevelIndex == currentLevelIndex;
            }

            return false;
        }

        /// <summary>
        /// Accepts Ok, RequiredOk and NotEnoughItems whatever item is short, cards included. A
        /// category-locked component counts only if its vehicle passes CanUpgradeVehicle and its
        /// unlock level maps to the vehicle's current level index.
        /// </summary>
        private bool CanUpgradeOrUnlockVehicleComponent(VehicleComponent vehicleComponent)
        {
            var commandData = vehicleComponent.CanUpgrade().CommandData;
            switch (commandData.CommandStatus)
            {
                case CommandStatus.Ok:
                case CommandStatus.RequiredOk:
                case CommandStatus.NotEnoughItems:
                    return true;
                case CommandStatus.VehicleUpgradeCategoryIsLocked:
                    var vehicleSaleInfo = vehicleComponent.Vehicle;
                    var currentLevelIndex = vehicleSaleInfo.Upgradable.CurrentLevelIndex;

                    var componentLevelIndex = System.Math.Max(0, vehicleComponent.UnlockLevel - 1);

                    return CanUpgradeVehicle(vehicleSaleInfo) && componentLevelIndex == currentLevelIndex;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Treats a vehicle as upgradable when its CanUpgrade status is Ok, RequiredOk or
        /// NotEnoughItems; any other status rejects it.
        /// </summary>
        private bool CanUpgradeVehicle(VehicleSaleInfo vehicleSaleInfo)
        {
            var commandData = vehicleSaleInfo.CanUpgrade().CommandData;
            switch (commandData.CommandStatus)
            {
                case CommandStatus.Ok:
                case CommandStatus.RequiredOk:
                case CommandStatus.NotEnoughItems:
                    return true;
                default:
                    return false;
            }
        }
    }
}
