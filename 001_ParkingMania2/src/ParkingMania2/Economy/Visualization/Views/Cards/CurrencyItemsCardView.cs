/*
 * Currency card view that reuses the general ItemsCardPresenter. Apart from its interface, all its
 * behaviour comes from AbstractItemsCardView.
 */
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Cards;

namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Card of money or crystals.
	/// </summary>
	public class CurrencyItemsCardView : AbstractItemsCardView, ICurrencyItemsCardView
	{
		protected override IEntityPresenter CreatePresenter()
		{
			return new ItemsCardPresenter(this);
		}
	}
}
