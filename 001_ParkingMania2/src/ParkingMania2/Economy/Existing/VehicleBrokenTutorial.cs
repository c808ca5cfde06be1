/*
 * Runs only while the player's selected vehicle is broken and the inventory holds at least one
 * repair item. Starting records which repair item the tutorial points at, and completing clears
 * it. That item is marked fsIgnore.
 */
using FullSerializer;
using ParkingMania2.Economy.Items;

namespace ParkingMania2.Economy.Existing
{
    public class VehicleBrokenTutorial : Tutorial
    {
        public VehicleBrokenTutorial() { }

        public VehicleBrokenTutorial(TutorialType tutorialType, bool isCompleted = false) : base(tutorialType, isCompleted) { }

        [fsIgnore]
        public ItemQuantity TutorialSelectRepairCard { get; protected set; }

        public override bool CanStart
        {
            get { return base.CanStart && InternalCanStart(PlayerManager.Instance.Player); }
        }

        public override void StartTutorial()
        {
            // The repair item is picked after the base start and is not passed back into it.
            base.StartTutorial();

            TutorialSelectRepairCard = GetItemQuantity();
        }

        public override void CompleteTutorial()
        {
            TutorialSelectRepairCard = null;

            base.CompleteTutorial();
        }

        private bool InternalCanStart(Player player)
        {
            return player.Garage.SelectedVehicleInfo.IsBroken && GetItemQuantity() != null;
        }

        /// <summary>
        /// Checks small, middle and large repair items in that order and returns the first with a
        /// quantity above zero, so small wins when several are held. It returns null when none are
        /// held, which makes CanStart false.
        /// </summary>
        private ItemQuantity GetItemQuantity()
        {
            var itemRepairSmall = PlayerManager.Instance.Player.Inventory.GetItemQuantity(ItemType.RepairSmall);
            if (itemRepairSmall != null && itemRepairSmall.Quantity > 0L)
            {
                return itemRepairSmall;
            }

            var itemRepairMiddle = PlayerManager.Instance.Player.Inventory.GetItemQuantity(ItemType.RepairMiddle);
            if (itemRepairMiddle != null && itemRepairMiddle.Quantity > 0L)
            {
                return itemRepairMiddle;
            }

            var itemRepairLarge = PlayerManager.Instance.Player.Inventory.GetItemQuantity(ItemType.RepairLarge);
            if (itemRepairLarge != null && itemRepairLarge.Quantity > 0L)
            {
                return itemRepairLarge;
            }

            return null;
        }
    }
}
