using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Existing;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI.Extension;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Widgets.Cars
{
    /// <summary>
    /// One vehicle kind in the cars window: its title, how many of its vehicles are unlocked out
    /// of all ("3/8") and a scrolling row with the vehicles' views.
    /// </summary>
    public class VehicleGroupWidget : BaseWidget
    {
        #region Fields
        /// <summary>
        /// Localization key of the title; {0} is the vehicle kind.
        /// </summary>
        [SerializeField]
        private string _titleKeyFormat = "&prefabs.windows.carsWindow.vehicle_kind_{0}&";
        [SerializeField]
        private LocalizedText _titleLabel;
        [SerializeField]
        private TextMeshProUGUI _countLabel;
        [SerializeField]
        private ScrollRect _scrollRect;
        [SerializeField]
        private Transform _vehicleSaleInfoViewsRoot;

        private int _unlockedVehicleCount;
        private int _vehicleCount;
        #endregion

        public void SetVehicleKind(VehicleKind vehicleKind)
        {
            _titleLabel.SourceString = string.Format(_titleKeyFormat, vehicleKind);
        }

        public void SetUnlockedVehicleCount(int count)
        {
            _unlockedVehicleCount = count;
            UpdateCountLabel();
        }

        public void SetVehicleCount(int count)
        {
            _vehicleCount = count;
            UpdateCountLabel();
        }

        /// <summary>
        /// Each view's transform goes under the row, in the given order.
        /// </summary>
        public void SetVehicleSaleInfoViews(IEnumerable<IVehicleSaleInfoGarageMenuView> views)
        {
            _vehicleSaleInfoViewsRoot.AddChilds(views.Cast<Component>().Select(x => x.transform), false);
        }

        /// <summary>
        /// Scrolls the row back to its first vehicle.
        /// </summary>
        public void ResetScroll()
        {
            _scrollRect.velocity = Vector2.zero;
            _scrollRect.horizontalNormalizedPosition = 0f;
        }

        private void UpdateCountLabel()
        {
            _countLabel.text = string.Format("{0}/{1}", _unlockedVehicleCount, _vehicleCount);
        }
    }
}
