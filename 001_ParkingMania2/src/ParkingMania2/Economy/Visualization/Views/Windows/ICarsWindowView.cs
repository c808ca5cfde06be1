/*
 * Cars window that lists vehicle groups, with a scroll reset and Android back-button handling.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
	public interface ICarsWindowView : IAbstractWindowView, IAndroidBackButtonProcessView
	{
		void		SetVehicleGroups(IEnumerable<VehicleGroupData> groups);
		void		ResetScroll();
	}
}
