namespace ParkingMania2.Economy.Visualization.Views
{
	/// <summary>
	/// Balance bar of the player's crystals.
	/// </summary>
	public interface IPlayerCrystalBarView : IAbstractPlayerItemBarView, IView
	{
	}
}
