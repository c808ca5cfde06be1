/*
 * Provides the shared base of daily goals: a VehicleKind filter, a completion flag that subclasses
 * override, and a Changed event that subclasses raise through Change after updating their
 * progress.
 */
using System;
using FullSerializer;
using ParkingMania2.Economy.Existing;

namespace ParkingMania2.Economy.Missions.Daily
{
    /// <summary>
    /// Base of the daily goals; progress counts only while a vehicle of VehicleKind is selected.
    /// </summary>
    [fsObject]
    public class DailyMissionElement : AbstractEntity, IChangable<EventArgs>
    {
        public DailyMissionElement()
        {
            // Every instance starts with Universal as its filter until a subclass or caller sets
            // another kind.
            VehicleKind = VehicleKind.Universal;
        }

        public VehicleKind VehicleKind { get; set; }

        public virtual bool IsComplete
        {
            get { return false; }
        }

        public event EventHandler<EventArgs> Changed;

        protected bool IsSelectedVehicleFit
        {
            get
            {
                var vehicle = PlayerManager.Instance.Player.Garage.SelectedVehicleInfo;
                // False when no vehicle is selected; otherwise true if the selected vehicle shares
                // any flag bit with this goal's VehicleKind.
                return vehicle != null && (vehicle.VehicleKind & VehicleKind) != 0;
            }
        }

        public void Change()
        {
            Change(EventArgs.Empty);
        }

        public void Change(EventArgs args)
        {
            if (Changed != null)
                Changed(this, args);
        }
    }
}
