/*
 * Award visualizer composed of other award visualizers, which are handed in as one sequence
 * through SetAwardViews.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface IComplexAwardVisualizerView : IAbstractAwardVisualizerView
		{
				void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> views);
		}
}
