/*
 * Presents one vehicle's customization menu by keeping three cached lists of views built from the
 * vehicle's upgrade categories: buttons for categories already unlocked, lists for non-skin
 * categories, and lists for skin categories. Initialize builds the caches and Uninitialize
 * destroys them. In between, UpdateViewCache and SetViewFields drive all three together.
 * SetViewFields also marks as selected the button of the first category that has new items, and
 * shows the menu only while the vehicle is selected. A model change redraws everything, a
 * selection change toggles visibility, and a change in any category's new-item count only re-picks
 * the selected button.
 */
using System;
using System.Linq;
using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.Menu
{
    public class VehicleSaleInfoCustomizeMenuPresenter : AbstractPresenter<VehicleSaleInfo, IVehicleSaleInfoCustomizeMenuView>
    {
        /// <summary>
        /// Each cache pairs a category filter with the view setter that receives the resulting
        /// views; all three are null outside Initialize/Uninitialize.
        /// </summary>
        protected ViewCacheList<VehicleUpgradeCategory, ICustomizeVehicleUpgradeCategoryButtonView> _vehicleUpgradeCategoryButtonViews;
        protected ViewCacheList<VehicleUpgradeCategory, IVehicleUpgradeCategoryListView> _vehicleUpgradeCategoryListViews;
        protected ViewCacheList<VehicleUpgradeCategory, IVehicleUpgradeCategorySkinListView> _vehicleUpgradeCategorySkinListViews;
        public VehicleSaleInfoCustomizeMenuPresenter(IVehicleSaleInfoCustomizeMenuView view)
            : base(view)
        { }
        protected override void Initialize(VehicleSaleInfo model, IVehicleSaleInfoCustomizeMenuView view)
        {
            base.Initialize(model, view);
            // The ?? keeps an existing cache if Initialize runs while one is still set. The filter
            // is passed as a delegate over _model, so the cache evaluates it against the current
            // categories rather than a fixed snapshot. A category gets a button once UnlockLevel
            // <= 1 + CurrentLevelIndex, so with CurrentLevelIndex 2, categories with UnlockLevel 1
            // to 3 appear and UnlockLevel 4 does not.
            _vehicleUpgradeCategoryButtonViews = _vehicleUpgradeCategoryButtonViews ?? new ViewCacheList<VehicleUpgradeCategory, ICustomizeVehicleUpgradeCategoryButtonView>(
                () => _model.UpgrageCategories.Where(u => u.UnlockLevel <= 1 + u.Vehicle.Upgradable.CurrentLevelIndex),
                SetViewField,
                _view.SetCustomizeVehicleUpgradeCategoryButtonViews
                );
            // This filter and the skin filter below split the categories by UpgradeType, so each
            // category lands in exactly one of the two list caches.
            _vehicleUpgradeCategoryListViews = _vehicleUpgradeCategoryListViews ?? new ViewCacheList<VehicleUpgradeCategory, IVehicleUpgradeCategoryListView>(
                () => _model.UpgrageCategories.Where(u => u.UpgradeType != UpgradeType.Skin),
                SetViewField,
                _view.SetVehicleUpgradeCategoryListViews
                );
            _vehicleUpgradeCategorySkinListViews = _vehicleUpgradeCategorySkinListViews ?? new ViewCacheList<VehicleUpgradeCategory, IVehicleUpgradeCategorySkinListView>(
                () => _model.UpgrageCategories.Where(u => u.UpgradeType == UpgradeType.Skin),
                SetViewField,
                _view.SetVehicleUpgradeCategorySkinListViews
                );
        }
        protected override void Uninitialize(VehicleSaleInfo model, IVehicleSaleInfoCustomizeMenuView view)
        {
            // The null checks let Uninitialize run even when a cache was never built. Setting each
            // field to null makes the next Initialize build fresh caches through its ?? instead of
            // reusing destroyed ones.
            if (_vehicleUpgradeCategoryButtonViews != null)
            {
                _vehicleUpgradeCategoryButtonViews.DestroyViews();
                _vehicleUpgradeCategoryButtonViews = null;
            }
            if (_vehicleUpgradeCategoryListViews != null)
            {
                _vehicleUpgradeCategoryListViews.DestroyViews();
                _vehicleUpgradeCategoryListViews = null;
            }
            if (_vehicleUpgradeCategorySkinListViews != null)
            {
                _vehicleUpgradeCategorySkinListViews.DestroyViews();
                _vehicleUpgradeCategorySkinListViews = null;
            }
            // The base call comes last, after the child views are destroyed, mirroring Initialize,
            // which calls base first.
            base.Uninitialize(model, view);
        }
        /// <summary>
        /// Requires Initialize to have run, since none of the caches are null-checked here.
        /// </summary>
        protected override void UpdateViewCache(VehicleSaleInfo model)
        {
            _vehicleUpgradeCategoryButtonViews.UpdateViewsCache();
            _vehicleUpgradeCategoryListViews.UpdateViewsCache();
            _vehicleUpgradeCategorySkinListViews.UpdateViewsCache();
        }
        protected override void SetViewFields(VehicleSaleInfo model)
        {
            _vehicleUpgradeCategoryButtonViews.SetViews();
            _vehicleUpgradeCategoryListViews.SetViews();
            _vehicleUpgradeCategorySkinListViews.SetViews();
            // The selection is recomputed on every full redraw, so it follows whichever category
            // currently has new items.
            _view.SetSelectedCustomizeVehicleUpgradeCategoryButtonView(GetSelectedCustomizeVehicleUpgradeCategoryButtonView());
            _view.SetActive(_model.IsSelected);
        }
        private ICustomizeVehicleUpgradeCategoryButtonView GetSelectedCustomizeVehicleUpgradeCategoryButtonView()
        {
            // The first category in model order with NewCount > 0 wins; with counts 0, 2 and 5,
            // the second category's button is selected. If no category has new items, null is
            // passed, so no button is marked.
            var vehicleUpgradeCategory = _model.UpgrageCategories.FirstOrDefault(c => c.NewCount > 0);
            if (vehicleUpgradeCategory != null)
            {
                // The button view is looked up from ViewFactory by the category entity, not taken
                // from the button cache.
                return ViewFactory.GetView<IEntity, ICustomizeVehicleUpgradeCategoryButtonView>(vehicleUpgradeCategory);
            }
            return null;
        }
        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoCustomizeMenuView view)
        {
            base.SubscribeEvents(model, view);
            _model.Changed += OnChanged;
            _model.SelectionChanged += OnSelectionChanged;
            // Handlers are attached per category at subscribe time, and UnsubscribeEvents walks
            // the same collection to detach them.
            foreach (var vehicleUpgradeCategory in _model.UpgrageCategories)
            {
                vehicleUpgradeCategory.NewCountChanged += OnVehicleUpgradeCategoryNewCountChanged;
            }
        }
        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoCustomizeMenuView view)
        {
            _model.Changed -= OnChanged;
            _model.SelectionChanged -= OnSelectionChanged;
            foreach (var vehicleUpgradeCategory in _model.UpgrageCategories)
            {
                vehicleUpgradeCategory.NewCountChanged -= OnVehicleUpgradeCategoryNewCountChanged;
            }
            base.UnsubscribeEvents(model, view);
        }
        private void OnSelectionChanged(object sender, EventArgs eventArgs)
        {
            _view.SetActive(_model.IsSelected);
        }
        private void OnChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields();
        }
        /// <summary>
        /// Only the selected-button choice depends on a category's new count, so this refreshes
        /// just that field rather than calling SetViewFields.
        /// </summary>
        protected virtual void OnVehicleUpgradeCategoryNewCountChanged(VehicleUpgradeCategory vehicleUpgradeCategory, int i)
        {
            SetViewField(() =>
            {
                _view.SetSelectedCustomizeVehicleUpgradeCategoryButtonView(GetSelectedCustomizeVehicleUpgradeCategoryButtonView());
            });
        }
    }
}
