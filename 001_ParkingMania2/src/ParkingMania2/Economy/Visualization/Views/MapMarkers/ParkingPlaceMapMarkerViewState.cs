namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	/// <summary>
	/// Parking place marker states passed to IAbstractParkingPlaceMapMarkerView.SetViewState.
	/// </summary>
	public enum ParkingPlaceMapMarkerViewState
	{
		None,
		Selected,
		Deselected
	}
}
