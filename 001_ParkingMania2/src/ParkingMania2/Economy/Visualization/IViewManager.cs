/*
 * CreateView makes a U, which must be an IView, for a T, which must be an IEntity; NavigatorState
 * names four modes.
 */
using ParkingMania2.Economy.Persistance;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization
{
		public enum NavigatorState
		{
				Off,
				On,
				Close,
				Far
		}

		public interface IViewManager
		{
				U CreateView<T, U>(T entity) where T : IEntity where U : IView;
		}
}
