/*
 * Shows a vehicle's durability on its repair panel. A quantity widget displays current health
 * points against a maximum derived from the vehicle's parameters. The maximum is stored in
 * _maxValue and is read only when the widget formats its label with the formatter installed in
 * Awake. That is why SetVehicleParams refreshes the label after changing the maximum.
 */
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    public class VehicleSaleInfoRepairView : AbstractView, IVehicleSaleInfoRepairView
	{
		#region IVehicleSaleInfoRepairView

		[SerializeField]
		private QuantityParameterWidget _healthParameterWidget;

        /// <summary>
        /// Ceiling-scaled Durability from the last SetVehicleParams call; it is 0 until then, so
        /// health set earlier is shown as, for example, 40/0.
        /// </summary>
        private long _maxValue;

        #endregion

        #region Overrider

        protected override IEntityPresenter CreatePresenter()
		{
			return new VehicleSaleInfoRepairPresenter(this);
		}

        protected override void Awake()
        {
            // The lambda reads the field at format time rather than a captured copy, so later
            // changes to _maxValue show up on the next refresh. With current 40 and max 100, it
            // yields "40<style=ClightBlue>/100</style>".
            _healthParameterWidget.SetCurrentValueFormatterFunc((long currentValue) =>
            {
                return string.Format("{0}<style=ClightBlue>/{1}</style>", currentValue, _maxValue);
            });

            // The formatter is installed before base.Awake runs.
            base.Awake();
        }

        #endregion

        #region IVehicleSaleInfoRepairView

        public void SetHealth(float health)
		{
			
		}

        public void SetVehicleParams(VehicleParameters vehicleParams)
        {
            // Durability is scaled by 1 and rounded up by GetCeilScaledParameter before being
            // stored as the maximum.
            _maxValue = vehicleParams.GetCeilScaledParameter(VehicleParameterType.Durability, 1);
            // Needed because the label reads _maxValue only when it is redrawn; without this it
            // would keep showing the old maximum until the next health update.
            _healthParameterWidget.ForceUpdateCurrentValueLabel();
        }

        public void SetHealthPoints(int healthPoints, bool immediate)
        {
            // With immediate, healthPoints is passed as both arguments of SetContent; otherwise
            // only the single-argument overload receives it.
            if (immediate)
            {
                _healthParameterWidget.SetContent(healthPoints, healthPoints);
            }
            else
            {
                _healthParameterWidget.SetContent(healthPoints);
            }
        }

        public void SetIsBroken(bool isBroken)
        {

        }

        public void SetBrokenRemainTime(float time)
        {

        }

        #endregion
    }
}
