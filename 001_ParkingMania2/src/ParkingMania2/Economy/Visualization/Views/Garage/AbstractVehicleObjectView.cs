/*
 * Wraps a spawned vehicle game object behind a view. SetId destroys any vehicle left from an
 * earlier SetId, asks WorldContainer for a new one, and only then lets the base view take the id.
 * DestroyView tears the vehicle down before the base view runs. The health, parameter and upgrade
 * setters write straight to Vehicle and its physics, so they need SetId to have run first.
 * Subclasses extend CreateVehicleObject and DestroyVehicleObject to place the vehicle or wire its
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters.Garage;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Economy.Existing;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.Upgrades;
using ParkingMania2.Vehicles.VehiclesPhysics;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public abstract class AbstractVehicleObjectView : AbstractView, IAbstractVehicleObjectView
	{
		public Vehicle Vehicle { get; protected set; }

		/// <summary>
		/// The vehicle is created before base.SetId, so Vehicle is already set when the base view
		/// handles the id.
		/// </summary>
		public override void SetId(string id, bool isInstantiated = true)
		{
			if (IsInitialized) 
			{
				DestroyVehicleObject ();	
			}
			CreateVehicleObject (id);
			base.SetId (id, isInstantiated);
		}

		public override void DestroyView (bool andDisable = false)
		{
			if (!IsViewDestroyed) 
			{
				DestroyVehicleObject ();
			}
			base.DestroyView (andDisable);
		}

		/// <summary>
		/// Health maps inversely to dirtiness: health 0.25 gives dirtiness 0.75, and health 1 gives
		/// a clean vehicle.
		/// </summary>
		public virtual void SetHealth(float health)
		{
			Vehicle.SetDirtiness (1 - health);
		}

        /// <summary>
        /// Every physics type gets mass, speed, power and steering. Only WheelVehiclePhysicsWP7
        /// also takes the spring, damper and braking values; other types ignore those fields.
        /// </summary>
        public virtual void SetVehicleParams(VehicleParameters vehicleParams)
		{
			var physics = Vehicle.VehiclePhysics;
			physics.Mass = vehicleParams.Mass;
			physics.MaxSpeed = vehicleParams.MaxSpeed;
			physics.EnginePower = vehicleParams.EnginePower;
			physics.BaseMaxSteerAngle = vehicleParams.MaxSteerAngle;

			var wheelPhysics = Vehicle.VehiclePhysics as WheelVehiclePhysicsWP7;

			if (wheelPhysics != null) 
			{
				wheelPhysics.WheelSpringDistance = vehicleParams.WheelSpringDistance;
				wheelPhysics.WheelSpringForce = vehicleParams.WheelSpringForce;
				wheelPhysics.WheelSpringDamper = vehicleParams.WheelSpringDamper;
				wheelPhysics.BreakingForceMultiplier = vehicleParams.BreakingForce;
			}
		}

        public virtual void SetIsSelected(bool isSelected)
		{
            
		}

		/// <summary>
		/// Each view is cast to AbstractView, so every entry must derive from it or Cast throws
		/// InvalidCastException.
		/// </summary>
		public virtual void SetVehicleUpgradeViews(IEnumerable<IAbstractVehicleUpgradeObjectView> views)
		{
			UGUITools.AddChilds (transform, views.Cast<AbstractView> ().Select (x => x.transform), false);
		}

		/// <summary>
		/// The view must be an AbstractVehicleUpgradeObjectView. A view whose VehicleUpgrade is
		/// null is skipped.
		/// </summary>
		public virtual void InstallVehicleUpgradeView(IAbstractVehicleUpgradeObjectView view)
		{
            var viewBase = view as AbstractVehicleUpgradeObjectView;
            if (viewBase.VehicleUpgrade != null) 
            {
                Vehicle.InstallUpgrade (viewBase.VehicleUpgrade);
            }
		}

		public virtual void UninstallVehicleUpgradeView(IAbstractVehicleUpgradeObjectView view)
		{
			var viewBase = view as AbstractVehicleUpgradeObjectView;
			if (viewBase.VehicleUpgrade != null) 
			{
				Vehicle.UninstallUpgrade (viewBase.VehicleUpgrade);
			}
		}

		protected virtual void CreateVehicleObject(string id)
		{
			Vehicle = WorldContainer.Instance.CreateVehicleObject (id);

			var freezer = Vehicle.GetComponent<FreezingObject> ();
			if (freezer == null) 
			{
				freezer = Vehicle.gameObject.AddComponent<FreezingObject> ();

				// The radius is half the footprint diagonal. For length 4 and width 3: 2² + 1.5² =
				// 6.25, and its square root gives 2.5. A FreezingObject already on the vehicle
				// keeps its own radius.
				var radius = Math.Pow (Vehicle.VehiclePhysics.Length / 2, 2) + Math.Pow (Vehicle.VehiclePhysics.Width / 2, 2);
				freezer.Radius = (float)Math.Sqrt(radius);
			}

			Vehicle.VehiclePhysics.Rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
			return;
		}

		/// <summary>
		/// Setting Vehicle to null makes a second call do nothing.
		/// </summary>
		protected virtual void DestroyVehicleObject()
		{
			if (Vehicle != null) 
			{
				UnityEngine.Object.Destroy (Vehicle.gameObject);
				Vehicle = null;
			}
		}

		#region IVehicleObject implementation

		public object VehicleObject
		{
			get 
			{
				return Vehicle;
			}
		}

		#endregion
	}
}
