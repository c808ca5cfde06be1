/*
 * Adds a precondition to picking a repair card for a broken vehicle. The chosen item is checked
 * with CanUseRepair, and only an OK result passes the selection on to the base. Any other result
 * raises a warning event instead.
 */
using System.Linq;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Visualization.Views.Cards;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;

namespace ParkingMania2.Economy.Visualization.Presenters.Items
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    public class VehicleBrokenItemStorageRepairCardPresenter : AbstractItemStorageRepairCardPresenter, IVehicleBrokenItemStorageRepairCardPresenter
    {
        public VehicleBrokenItemStorageRepairCardPresenter(IVehicleBrokenItemStorageRepairCardView view) : base(view)
        {
        }

        protected override void OnCardViewSelected(IAbstractCardView abstractCardView)
        {
            // Finds the stored item whose Id matches the card; First throws
            // InvalidOperationException if no item has that Id.
            ItemQuantity itemQuantity =
                _model.GetItems().First((ItemQuantity x) => x.Id == abstractCardView.Id);
            // A result that is not OK becomes a warning message whose key GarageKeyBuilder builds
            // from the same command data, so the warning can reflect why the repair was refused.
            ICommandData commandData = CanUseRepair(itemQuantity);
            if (commandData.IsOk())
            {
                base.OnCardViewSelected(abstractCardView);
            }
            else
            {
                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(GarageKeyBuilder.BuildRepairButtonKey(commandData)));
            }
        }
    }
}
