using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Items;

namespace ParkingMania2.Economy.Visualization.Views.Items
{
    /// <summary>
    /// Item of a mission award: its icon and quantity.
    /// </summary>
    public class MissionAwardItemView : ItemQuantityView, IMissionAwardItemView
    {
        protected override IEntityPresenter CreatePresenter()
        {
            return new AwardItemPresenter(this);
        }
    }
}
