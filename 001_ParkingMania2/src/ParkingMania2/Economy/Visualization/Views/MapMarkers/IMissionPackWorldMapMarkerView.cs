/*
 * World map mission pack marker that adds click and long-click events and a select button.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	public interface IMissionPackWorldMapMarkerView : IAbstractMissionPackMapMarkerView
	{
		event Action				Clicked;
		event Action				LongClicked;

		IViewButton					SelectButton { get; }
	}
}
