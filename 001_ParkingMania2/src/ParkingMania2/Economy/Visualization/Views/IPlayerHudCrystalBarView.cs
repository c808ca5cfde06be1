namespace ParkingMania2.Economy.Visualization.Views
{
	/// <summary>
	/// HUD bar of the player's crystals.
	/// </summary>
	public interface IPlayerHudCrystalBarView : IAbstractPlayerHudItemBarView, IView
	{
	}
}
