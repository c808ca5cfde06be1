/*
 * In-game vehicle view built on the base vehicle object view. It raises DamageReceived with a
 * float, and DistanceTravelled with a position and two floats. Item world views can be arranged as
 * one set or added and removed one at a time. Callers also set position and angle and a damage
 * cooldown in seconds.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public interface IVehicleObjectGameView : IAbstractVehicleObjectView
	{
		event Action<float>										DamageReceived;
		event Action<Vector3g, float, float>					DistanceTravelled;

		void													ArrangeWorldItemViews(System.Collections.Generic.IEnumerable<IItemQuantityWorldObjectView> views);
		void													AddWorldItemView(IItemQuantityWorldObjectView view);
		void													RemoveWorldItemView(IItemQuantityWorldObjectView view);

		void													SetPosition(Vector3g position, float angle);

		void													SetDamageCooldown(float seconds);
	}
}
