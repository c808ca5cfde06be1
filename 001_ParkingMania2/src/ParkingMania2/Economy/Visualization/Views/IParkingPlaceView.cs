/*
 * World view of a parking place. It is placed by position and angle and read back through
 * GetPosition and GetRotation. It is told its vehicle, people count, mission type, parking delay
 * and visibility, and raises PlayerParked with a VehicleSaleInfo wrapped in SingleEventArgs.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Core.Abstract;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.Events;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Geometry.Primitives;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
		public interface IParkingPlaceView : IView
		{
				event System.EventHandler<SingleEventArgs<VehicleSaleInfo>> PlayerParked;

				void SetParkingDelay(float parkingDelay);

				void SetVehicle(VehicleSaleInfo vehicle);

				void SetPeopleCount(int count);

				/// <summary>
				/// isDestination tells a mission's destination place from its start place, the same
				/// split ParkingPlaceVisibility makes between its start and destination members.
				/// </summary>
				void SetMissionInfo(FreerideMissionType freerideMissionType, bool isDestination);

				void SetPosition(Vector3g position, float angle);

				void SetCargoPlatformInfo(Vector3g shift, float length, float width);

				void SetVisibility(ParkingPlaceVisibility visibility);

				/// <summary>
				/// World object views can be set as a whole list or added and removed one at a
				/// time.
				/// </summary>
				void SetWorldObjectViews(IEnumerable<IItemQuantityWorldObjectView> views);

				void AddWorldObjectView(IItemQuantityWorldObjectView view);

				void RemoveWorldObjectView(IItemQuantityWorldObjectView view);

				Vector3g GetPosition();

				float GetRotation();
		}
}
