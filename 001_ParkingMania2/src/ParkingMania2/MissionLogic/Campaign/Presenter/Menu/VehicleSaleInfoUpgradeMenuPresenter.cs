/*
 * Drives the upgrade menu of one vehicle. Initialize builds a ViewCacheList over the vehicle's
 * components, which fills one button view per component and hands the set to the view;
 * Uninitialize destroys those views. SetViewFields refreshes the buttons, the selected-component
 * section and the menu's visibility. Model events refresh everything (Changed), only visibility
 * (SelectionChanged), only the selected section (SelectedComponentChanged) or only the upgrade
 * command data (CanUpgradeSelectedComponentChanged).
 */
using System;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;

namespace ParkingMania2.MissionLogic.Campaign.Presenter.Menu
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Presents the upgrade menu for one vehicle: a button per component, and the card progress,
    /// levels and upgrade button of the selected component. The menu is visible only while the
    /// vehicle is selected.
    /// </summary>
    public class VehicleSaleInfoUpgradeMenuPresenter : AbstractPresenter<VehicleSaleInfo, IVehicleSaleInfoUpgradeMenuView>
    {
        /// <summary>
        /// Created in Initialize and nulled in Uninitialize, so it exists only between them;
        /// UpdateViewCache and SetViewFields assume it is present.
        /// </summary>
        protected ViewCacheList<VehicleComponent, IVehicleComponentMenuButtonView> _vehicleComponentMenuButtonViews;

        public VehicleSaleInfoUpgradeMenuPresenter(IVehicleSaleInfoUpgradeMenuView view)
            : base(view)
        { }
        protected override void Initialize(VehicleSaleInfo model, IVehicleSaleInfoUpgradeMenuView view)
        {
            base.Initialize(model, view);
            // Components are read through a delegate when needed, so the cache follows the model's
            // current collection rather than a snapshot taken here.
            _vehicleComponentMenuButtonViews = new ViewCacheList<VehicleComponent, IVehicleComponentMenuButtonView>(
                () => _model.Components,
                SetViewField,
                _view.SetVehicleComponentMenuButtonViews
                );
        }
        protected override void Uninitialize(VehicleSaleInfo model, IVehicleSaleInfoUpgradeMenuView view)
        {
            // Destroys the cached button views before the field is cleared; after this only a new
            // Initialize can rebuild them.
            _vehicleComponentMenuButtonViews.DestroyViews();
            _vehicleComponentMenuButtonViews = null;
            base.Uninitialize(model, view);
        }
        protected override void UpdateViewCache(VehicleSaleInfo model)
        {
            _vehicleComponentMenuButtonViews.UpdateViewsCache();
        }
        protected override void SetViewFields(VehicleSaleInfo model)
        {
            _vehicleComponentMenuButtonViews.SetViews();
            SetSelectedComponentFields();
            // Visibility is set last on every full refresh; OnSelectionChanged updates only this
            // part.
            _view.SetActive(_model.IsSelected);
        }
        /// <summary>
        /// Without a selected component the menu goes to None and hides the upgrade button; the
        /// progress fields are left as they were.
        /// </summary>
        private void SetSelectedComponentFields()
        {
            var selectedComponent = _model.SelectedComponent;
            // With no selection, the ViewFactory lookup receives a null component.
            _view.SetSelectedVehicleComponentMenuButtonView(ViewFactory.GetView<IEntity, IVehicleComponentMenuButtonView>(selectedComponent));
            _view.SetViewState(selectedComponent != null ? VehicleSaleInfoUpgradeMenuViewState.Selected : VehicleSaleInfoUpgradeMenuViewState.None);
            _view.SetUpgradeSelectedComponentButtonActive(selectedComponent != null);
            // The command data is set even when nothing is selected, taken from
            // CanUpgradeSelectedComponent's result.
            _view.SetCanUpgradeSelectedComponentCommandData(_model.CanUpgradeSelectedComponent().CommandData);
            if (selectedComponent != null)
            {
                _view.SetSelectedComponentRemainCardsToNextLevel(selectedComponent.Upgradable.RemainToNextLevel);
                _view.SetSelectedComponentRequiredCardToNextLevel(selectedComponent.Upgradable.RequiredToNextLevel);
                _view.SetSelectedComponentCollectedCardToNextLevel(selectedComponent.Upgradable.CollectedAfterLastLevel);
                // Passes the raw index, not shifted by one as the category button does; index 0 is
                // passed as 0.
                _view.SetSelectedComponentCurrentLevel(selectedComponent.Upgradable.CurrentLevelIndex);
                _view.SetSelectedComponentMaxLevel(selectedComponent.Upgradable.MaxLevel);
            }
        }
        protected override void SubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoUpgradeMenuView view)
        {
            base.SubscribeEvents(model, view);
            _model.Changed += OnChanged;
            _model.SelectionChanged += OnSelectionChanged;
            _model.SelectedComponentChanged += OnSelectedComponentChanged;
            _model.CanUpgradeSelectedComponentChanged += OnCanUpgradeSelectedComponentChanged;
            view.UpgradeSelectedComponentButton.ButtonClicked += OnUpgradeSelectedComponentButtonClicked;
        }
        protected override void UnsubscribeEvents(VehicleSaleInfo model, IVehicleSaleInfoUpgradeMenuView view)
        {
            _model.Changed -= OnChanged;
            _model.SelectionChanged -= OnSelectionChanged;
            _model.SelectedComponentChanged -= OnSelectedComponentChanged;
            _model.CanUpgradeSelectedComponentChanged -= OnCanUpgradeSelectedComponentChanged;
            view.UpgradeSelectedComponentButton.ButtonClicked -= OnUpgradeSelectedComponentButtonClicked;
            base.UnsubscribeEvents(model, view);
        }
        private void OnSelectionChanged(object sender, EventArgs eventArgs)
        {
            // Only visibility changes here; the other fields keep their last values.
            _view.SetActive(_model.IsSelected);
        }
        private void OnChanged(object sender, EventArgs eventArgs)
        {
            SetViewFields();
        }
        private void OnSelectedComponentChanged(VehicleComponent newComponent, VehicleComponent oldComponent)
        {
            // Both event arguments are ignored; the whole section is rebuilt from
            // _model.SelectedComponent.
            SetViewField(SetSelectedComponentFields);
        }
        private void OnCanUpgradeSelectedComponentChanged(CommandResult commandResult)
        {
            // Uses the event's result; the rest of the section is left unchanged.
            SetViewField(() => _view.SetCanUpgradeSelectedComponentCommandData(commandResult.CommandData));
        }
        /// <summary>
        /// The upgrade is not applied here: the click opens the confirmation dialog for the
        /// selected component.
        /// </summary>
        private void OnUpgradeSelectedComponentButtonClicked()
        {
            // Matches the button being hidden when nothing is selected, so a click in that state
            // does nothing.
            if (_model.SelectedComponent != null)
            {
                GameEventSystem.Instance.AddEvent(new ShowConfirmCategoryUpgradeDialogControlEvent(_model.SelectedComponent));
            }
        }
    }
}
