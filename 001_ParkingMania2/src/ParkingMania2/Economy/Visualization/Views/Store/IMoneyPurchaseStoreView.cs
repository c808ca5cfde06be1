namespace ParkingMania2.Economy.Visualization.Views.Store
{
	/// <summary>
	/// Store entry selling money.
	/// </summary>
	public interface IMoneyPurchaseStoreView : IAbstractGamePurchaseStoreView
	{
	}
}
