namespace ParkingMania2.Economy.Visualization.Views.Cards
{
	/// <summary>
	/// Skin colour card.
	/// </summary>
	public interface ISkinColorCardView : IAbstractSkinColorCardView
	{
	}
}
