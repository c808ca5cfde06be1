/*
 * A view placed in the world by position and angle that raises PlayerEntered.
 */
using System;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Visualization.Views.Awards
{
		public interface IAwardWorldHolderView : IView
		{
				event EventHandler PlayerEntered;

				void SetPosition(Vector3g position, float angle);
		}
}
