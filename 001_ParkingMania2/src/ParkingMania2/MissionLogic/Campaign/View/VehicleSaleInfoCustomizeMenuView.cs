/*
 * Unity view for the vehicle customize menu, paired with a VehicleSaleInfoCustomizeMenuPresenter.
 * The presenter hands it three sets of child views, which are parented under separate roots, and
 * tells it which category button is selected. That selection is only remembered here and used when
 * the scroll is reset. Scrolling to a button goes through ScrollSnap, and the menu state is a
 * single animator boolean.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.Presenter.Menu;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Widgets.Garage;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    /// <summary>
    /// Customize menu of the selected vehicle: the category buttons and, under their own roots, the
    /// upgrade lists and skin lists of the categories.
    /// </summary>
    public class VehicleSaleInfoCustomizeMenuView : AbstractAnimatorView, IVehicleSaleInfoCustomizeMenuView
    {
        [SerializeField] private Transform _customizeVehicleUpgradeCategoryButtonViewsRoot;
        [SerializeField] private Transform _vehicleUpgradeCategoryListViewsRoot;
        [SerializeField] private Transform _vehicleUpgradeCategorySkinListViewsRoot;
        [SerializeField] private ResetScrollRectWidget _scrollRectWidget;
        [SerializeField] private ScrollSnap _scrollSnap;

        /// <summary>
        /// Null until the presenter selects a button; while null, ResetUpgradeMenuScroll only
        /// resets the scroll.
        /// </summary>
        private ICustomizeVehicleUpgradeCategoryButtonView _selectedCustomizeVehicleUpgradeCategoryButtonView;

        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleSaleInfoCustomizeMenuPresenter(this);
        }

        public void SetSelectedCustomizeVehicleUpgradeCategoryButtonView(ICustomizeVehicleUpgradeCategoryButtonView view)
        {
            _selectedCustomizeVehicleUpgradeCategoryButtonView = view;
        }

        /// <summary>
        /// Resets the scroll and brings the selected category button into view, if there is one.
        /// </summary>
        public void ResetUpgradeMenuScroll()
        {
            // The scroll is reset first and the focus on the selected button is requested
            // afterwards.
            _scrollRectWidget.ResetScroll();
            if (_selectedCustomizeVehicleUpgradeCategoryButtonView != null)
            {
                ShowCustomizeVehicleUpgradeCategoryButtonView(_selectedCustomizeVehicleUpgradeCategoryButtonView);
            }
        }

        public void ShowCustomizeVehicleUpgradeCategoryButtonView(ICustomizeVehicleUpgradeCategoryButtonView view)
        {
            // The cast requires every category button view to be an AbstractView; any other
            // implementation throws InvalidCastException.
            _scrollSnap.FocusTarget(((AbstractView)view).transform, ScrollSnapFocusType.Lerp);
        }

        public void SetViewState(CustomizeMenuViewState state)
        {
            // Only EnableUpgrade sets IsEnableUpgrade; every other state clears it.
            AnimatorStateSaver.SetBool("IsEnableUpgrade", state == CustomizeMenuViewState.EnableUpgrade);
        }

        public void SetCustomizeVehicleUpgradeCategoryButtonViews(IEnumerable<ICustomizeVehicleUpgradeCategoryButtonView> views)
        {
            // Cast is lazy, so a non-AbstractView element throws InvalidCastException only when
            // AddChilds enumerates the sequence; the same holds for the two list setters below.
            _customizeVehicleUpgradeCategoryButtonViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
        }

        public void SetVehicleUpgradeCategoryListViews(IEnumerable<IVehicleUpgradeCategoryListView> views)
        {
            _vehicleUpgradeCategoryListViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
        }

        public void SetVehicleUpgradeCategorySkinListViews(IEnumerable<IVehicleUpgradeCategorySkinListView> views)
        {
            _vehicleUpgradeCategorySkinListViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
        }
    }
}
