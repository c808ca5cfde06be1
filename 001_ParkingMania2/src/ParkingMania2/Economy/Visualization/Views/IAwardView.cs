/*
 * Base award view, which SetIsExtra flags as an extra award or not.
 */
namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IAwardView : IView
		{
				void SetIsExtra(bool isExtra);
		}
}
