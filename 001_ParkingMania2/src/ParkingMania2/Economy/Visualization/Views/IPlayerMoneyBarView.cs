namespace ParkingMania2.Economy.Visualization.Views
{
	/// <summary>
	/// Balance bar of the player's money.
	/// </summary>
	public interface IPlayerMoneyBarView : IAbstractPlayerItemBarView, IView
	{
	}
}
