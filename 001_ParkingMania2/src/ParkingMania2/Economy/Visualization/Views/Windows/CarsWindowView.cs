/*
 * Lists vehicle groups in a scrolling window, reusing group widgets under a root transform instead
 * of rebuilding them. SetVehicleGroups grows the widget pool to match the incoming data, fills the
 * first widgets in order and hides any leftovers. ResetScroll returns each group and the outer
 * scroll view to their starting positions after forcing a layout rebuild so the new positions
 * apply to current sizes.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Windows;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets.Cars;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public class CarsWindowView : AbstractWindowView, ICarsWindowView
    {
        #region ICarsWindowView

        [SerializeField]
        private VehicleGroupWidget _vehicleGroudWidgetPrefab;

        [SerializeField]
        private ScrollRect _vehicleGroupScrollRect;

        [SerializeField]
        private Transform _vehicleGroupWidgetsRoot;

        #endregion

        #region AbstractWindowView

        protected override IEntityPresenter CreatePresenter()
        {
            return new CarsWindowPresenter(this);
        }

        #endregion

        public void SetVehicleGroups(IEnumerable<VehicleGroupData> groups)
        {
            // The sequence is turned into an array once so it can be counted and indexed without
            // being enumerated again.
            var vehicleDataGroups = groups.ToArray();
            var groupCount = vehicleDataGroups.Length;

            var vehicleGroupWidgetCount = _vehicleGroupWidgetsRoot.childCount;

            // The pool only grows: surplus widgets are hidden below, never destroyed. For example,
            // 2 existing children and 5 groups create 3 new widgets, and then all 5 are filled.
            if (vehicleGroupWidgetCount < groupCount)
            {
                for (int i = 0; i < groupCount - vehicleGroupWidgetCount; i++)
                {
                    var vehicleGroupWidget = Instantiate(_vehicleGroudWidgetPrefab);
                    UGUITools.AddChild(_vehicleGroupWidgetsRoot, vehicleGroupWidget.transform, false);
                }

                vehicleGroupWidgetCount = groupCount;
            }

            // With 5 children and 3 groups, indices 0 to 2 are filled and shown, and indices 3 and
            // 4 are deactivated.
            for (int i = 0; i < vehicleGroupWidgetCount; i++)
            {
                // Assumes every child of the root carries a VehicleGroupWidget, which holds as
                // long as only prefab instances are added there.
                var vehicleWidget = _vehicleGroupWidgetsRoot.GetChild(i).GetComponent<VehicleGroupWidget>();

                if (i < groupCount)
                {
                    var vehicleDataGroup = vehicleDataGroups[i];
                    vehicleWidget.SetVehicleKind(vehicleDataGroup.VehicleKind);
                    vehicleWidget.SetUnlockedVehicleCount(vehicleDataGroup.UnlockedCount);
                    vehicleWidget.SetVehicleCount(vehicleDataGroup.TotalCount);
                    vehicleWidget.SetVehicleSaleInfoViews(vehicleDataGroup.VehicleSaleInfoGarageMenuViews);

                    vehicleWidget.gameObject.SetActive(true);
                }
                else
                {
                    vehicleWidget.gameObject.SetActive(false);
                }
            }
        }

        public void ResetScroll()
        {
            // Walks every child, hidden ones included, so reused widgets also start from their
            // reset position.
            foreach (Transform child in _vehicleGroupWidgetsRoot)
            {
                var vehicleGroupWidget = child.GetComponent<VehicleGroupWidget>();
                vehicleGroupWidget.ResetScroll();
            }

            // The layout is rebuilt first so the content size is current before normalized
            // positions are set; otherwise the reset could be applied to stale bounds.
            LayoutRebuilder.ForceRebuildLayoutImmediate(_vehicleGroupScrollRect.content);

            if (_vehicleGroupScrollRect.vertical)
            {
                // A normalized value of 1 is the top for vertical scrolling, and 0 is the left
                // edge for horizontal scrolling.
                _vehicleGroupScrollRect.verticalNormalizedPosition = 1;
            }

            if (_vehicleGroupScrollRect.horizontal)
            {
                _vehicleGroupScrollRect.horizontalNormalizedPosition = 0;
            }
        }
    }
}
