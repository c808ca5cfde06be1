namespace ParkingMania2.Economy.Visualization.Views
{
	/// <summary>
	/// HUD bar of the player's money.
	/// </summary>
	public interface IPlayerHudMoneyBarView : IAbstractPlayerHudItemBarView, IView
	{
	}
}
