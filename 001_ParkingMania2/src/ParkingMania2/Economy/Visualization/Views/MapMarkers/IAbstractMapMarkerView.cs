/*
 * Base map marker view holding a type string, a position, an angle set separately, and whether the
 * marker can be clamped.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Geometry.Primitives;

namespace ParkingMania2.Economy.Visualization.Views.MapMarkers
{
	public interface IAbstractMapMarkerView : IView
	{
		void						SetType(string type);
		void						SetPosition(Vector3g position);
		void						SetAngle(float angle);
		void						SetCanBeClamped(bool canBeClamped);
	}
}
