using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Card of repair items; the repair storages list the player's repair items as these cards.
	/// </summary>
	public class RepairItemsCardView : AbstractItemsCardView, IRepairItemsCardView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new ItemsCardPresenter(this);
		}
	}
}
