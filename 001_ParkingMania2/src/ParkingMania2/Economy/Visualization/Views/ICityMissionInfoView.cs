/*
 * Holds the list of mission info views for the city.
 */
using System.Collections.Generic;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface ICityMissionInfoView : IView
		{
				void SetMissionInfoViews(IEnumerable<IMissionInfoView> views);
		}
}
