/*
 * Skin color swatch view with a color index, an inactive flag, a select button, and a Clicked
 * event of type EventHandler.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public interface IAbstractVehicleSkinColorView : IView
	{
		event EventHandler			Clicked;

		IViewButton					SelectButton { get; }

		void						SetColorIndex(int colorIndex);
		void						SetIsInactive(bool isInactive);
	}
}
