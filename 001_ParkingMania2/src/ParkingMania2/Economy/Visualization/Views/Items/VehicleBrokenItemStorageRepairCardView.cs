using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Items;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
    /// <summary>
    /// Repair-card storage shown in the vehicle broken dialog, bound to its own presenter.
    /// </summary>
    public class VehicleBrokenItemStorageRepairCardView : AbstractItemStorageRepairCardView, IVehicleBrokenItemStorageRepairCardView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleBrokenItemStorageRepairCardPresenter(this);
        }
    }
}
