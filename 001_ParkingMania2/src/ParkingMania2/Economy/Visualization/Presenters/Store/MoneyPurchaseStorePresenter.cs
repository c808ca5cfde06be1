/*
 * Binds a MoneyPurchase to its store view, using the shared store presenter behaviour unchanged,
 * with no overrides.
 */
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Store;

namespace ParkingMania2.Economy.Visualization.Presenters.Store
{
	public class MoneyPurchaseStorePresenter: AbstractGamePurchaseStorePresenter<MoneyPurchase, IMoneyPurchaseStoreView>, IMoneyPurchaseStorePresenter
	{
		public MoneyPurchaseStorePresenter(IMoneyPurchaseStoreView view): base(view){}
	}
}
