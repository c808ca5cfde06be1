namespace ParkingMania2.Economy.Visualization.Views.Store
{
	/// <summary>
	/// Store card purchase unlock states, for either a vehicle or a category, at level or full.
	/// </summary>
	public enum CardPurchaseStoreViewState
	{
		None,
		VehicleLevelUnlocked,
		VehicleUnlocked,
		CategoryLevelUnlocked,
		CategoryUnlocked
	}
}
