/*
 * Game-mode vehicle view. When its vehicle is created, it subscribes to the vehicle's damage,
 * distance and upgrade events. It re-raises damage and distance as its own events for the
 * presenter, and drops all four subscriptions before the vehicle is destroyed. The presenter
 * drives cargo placement, position, damage cooldown and selection through the interface methods,
 * and each one acts directly on Vehicle. Fitting or removing wheels puts the vehicle back on the
 * ground.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Garage;
using ParkingMania2.Economy.Visualization.Views.Items;
using ParkingMania2.Geometry;
using ParkingMania2.Geometry.Primitives;
using ParkingMania2.Effects;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.Vehicles;
using ParkingMania2.Vehicles.Upgrades;
using ParkingMania2.Vehicles.VehiclesPhysics;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
    public class VehicleObjectGameView : AbstractVehicleObjectView, IVehicleObjectGameView
    {
        public event Action<float> DamageReceived;
        public event Action<Vector3g, float, float> DistanceTravelled;

        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleObjectGamePresenter (this);
        }

        public override void DestroyView(bool andDisable = false)
        {
            base.DestroyView (andDisable);
        }

        #region IVehicleObjectGameView

        /// <summary>
        /// A null or empty sequence leaves the vehicle's cargo untouched. Each view must be an
        /// ItemQuantityWorldObjectView, since its Cargo is read through a direct cast.
        /// </summary>
        public virtual void ArrangeWorldItemViews(IEnumerable<IItemQuantityWorldObjectView> views)
        {
            if(views == null || !views.Any())
                return;
            
			var cargos = views.Select (v => ((ItemQuantityWorldObjectView)v).Cargo).ToList ();
			Vehicle.ArrangeItems (cargos);
        }

		/// <summary>
		/// Adding does nothing by itself; cargo reaches the vehicle only through
		/// ArrangeWorldItemViews.
		/// </summary>
		public virtual void AddWorldItemView(IItemQuantityWorldObjectView view)
		{
		}

		public virtual void RemoveWorldItemView(IItemQuantityWorldObjectView view)
		{
			Vehicle.RemoveItem(((ItemQuantityWorldObjectView)view).Cargo);
		}

		/// <summary>
		/// The vehicle moves only when the position or yaw has changed. Unity's Vector3 != is an
		/// approximate comparison, while the angle check uses float.Epsilon. eulerAngles.y lies in
		/// [0, 360), so a requested -90 against a current 270 still counts as different and
		/// triggers a move.
		/// </summary>
		public void SetPosition(Vector3g position, float angle)
		{
			var currentPosition = Vehicle.transform.position;
            var newPosition = position.ToVector3();
			var currentAngle = Vehicle.transform.rotation.eulerAngles.y;
			var newAngle = angle;

            var isAngleEqual = Math.Abs(newAngle - currentAngle) <= float.Epsilon;
			if (newPosition != currentPosition || !isAngleEqual) 
			{
                Vehicle.MoveTO(newPosition, Quaternion.AngleAxis (newAngle, Vector3.up));
			}
		}

		/// <summary>
		/// Each call adds another BlinkEffect component, which blinks for the given number of
		/// seconds.
		/// </summary>
		public void SetDamageCooldown(float seconds)
		{
			Vehicle._damageCooldown = seconds;

			var blinkEffect = Vehicle.gameObject.AddComponent<BlinkEffect> ();
			blinkEffect.Length = seconds;
		}

		#endregion

        /// <summary>
        /// Deselecting clears the player vehicle to null, whichever vehicle was selected.
        /// </summary>
        public override void SetIsSelected(bool isSelected)
        {
            WorldContainer.Instance.SetPlayerVehicle(isSelected ? Vehicle : null);
        }

        /// <summary>
        /// The subscriptions follow base creation because Vehicle is only assigned there.
        /// </summary>
        protected override void CreateVehicleObject(string id)
        {
            base.CreateVehicleObject (id);

			Vehicle.DamageReceived += OnDamageReceived;
			Vehicle.DistanceTravelled += OnDistanceTravelled;
			Vehicle.UpgradeInstalled += OnVehicleUpgradeInstalled;
			Vehicle.UpgradeUninstalled += OnVehicleUpgradeUninstalled;
        }

		/// <summary>
		/// The handlers are removed before the base call, which destroys the vehicle and sets
		/// Vehicle to null.
		/// </summary>
		protected override void DestroyVehicleObject()
		{
			Vehicle.DamageReceived -= OnDamageReceived;
			Vehicle.DistanceTravelled -= OnDistanceTravelled;
			Vehicle.UpgradeInstalled -= OnVehicleUpgradeInstalled;
			Vehicle.UpgradeUninstalled -= OnVehicleUpgradeUninstalled;

			base.DestroyVehicleObject ();
		}

		protected virtual void OnDamageReceived(float damage)
		{
			if (DamageReceived != null) 
			{
				DamageReceived (damage);
			}
		}

		protected virtual void OnDistanceTravelled(Vector3g position, float angle, float distance)
		{
			if (DistanceTravelled != null) 
			{
				DistanceTravelled (position, angle, distance);
			}
		}

		#region Vehicle upgrade notify

		private void OnVehicleUpgradeInstalled(AbstractUpgrade upgrade)
		{
			if (upgrade.Type == Existing.UpgradeType.Wheels)
			{
				// New wheels change the ride height, so the vehicle is set on the road again.
				Vehicle.VehiclePhysics.PlaceOnGround();
			}
		}

		/// <summary>
		/// Removing wheels also changes the ride height, so the vehicle is set on the ground again.
		/// </summary>
		private void OnVehicleUpgradeUninstalled(AbstractUpgrade upgrade)
		{
			if (upgrade.Type == Existing.UpgradeType.Wheels)
			{
				Vehicle.VehiclePhysics.PlaceOnGround();
			}
		}

		#endregion
    }
}
