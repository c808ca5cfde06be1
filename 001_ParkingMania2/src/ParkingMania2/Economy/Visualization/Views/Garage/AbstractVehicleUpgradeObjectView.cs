/*
 * Binds a view to one AbstractUpgrade object. SetId creates a new upgrade through WorldContainer,
 * while Awake falls back to an AbstractUpgrade on the same game object when none is set yet.
 * DestroyView always disables the view and destroys the upgrade's game object. SetColorIndex only
 * affects SkinUpgrade instances.
 */
using System;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.Vehicles.Upgrades;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views.Garage
{
	public abstract class AbstractVehicleUpgradeObjectView : AbstractView, IAbstractVehicleUpgradeObjectView
	{
		public AbstractUpgrade VehicleUpgrade { protected set; get; }

		public override void SetId (string id, bool isInstantiated = true)
		{
			VehicleUpgrade = WorldContainer.Instance.CreateVehicleUpgradeObject (id);
			base.SetId (id, isInstantiated);
		}

		public override void DestroyView (bool andDisable = false)
		{
			// This passes true whatever andDisable is, so destroying always disables the view.
			base.DestroyView (true);

			if (VehicleUpgrade != null) 
			{
				UnityEngine.Object.Destroy (VehicleUpgrade.gameObject);
				VehicleUpgrade = null;
			}
		}

		protected override void Awake ()
		{
			if (VehicleUpgrade == null) 
			{
				VehicleUpgrade = GetComponent<AbstractUpgrade> ();
			}
			base.Awake ();
		}

		public virtual void SetColorIndex(int colorIndex)
		{
			var skinUpgrade = VehicleUpgrade as SkinUpgrade;
			if (skinUpgrade != null) 
			{
				skinUpgrade.SelectedColor = colorIndex;
			}
		}
	}
}
