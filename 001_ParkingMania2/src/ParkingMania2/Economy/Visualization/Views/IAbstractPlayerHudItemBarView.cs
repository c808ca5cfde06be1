/*
 * Player item bar for the HUD that can be shown or hidden, either immediately or not.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IAbstractPlayerHudItemBarView : IAbstractPlayerItemBarView, IItemContainerBarView, IView
		{
				void ShowBar(bool immediate);

				void HideBar(bool immediate);
		}
}
