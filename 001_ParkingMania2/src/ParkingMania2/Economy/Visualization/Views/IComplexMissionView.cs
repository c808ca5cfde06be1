/*
 * Freeride mission view that also holds child views. They are typed only as IView, so any kind of
 * view can be nested.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.MissionLogic.Campaign.Commands;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IComplexMissionView : IAbstractFreerideMissionView, IView
		{
				void SetChildMissionViews(IEnumerable<IView> views);
		}
}
