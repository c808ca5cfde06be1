/*
 * Award view built from child award views, which are supplied as one sequence.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Visualization.Views;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface IMissionComplexAwardView : IAwardView
		{
				void SetAwardViews(IEnumerable<IAwardView> views);
		}
}
