/*
 * Shows the upgrade menu of one vehicle by handing each value it is given to a child widget.
 * Component buttons go under a root transform, levels go to the star widget, card counts go to a
 * label and the upgrade command's result goes to the upgrade button. CreatePresenter builds a
 * VehicleSaleInfoUpgradeMenuPresenter bound to this view. The selected button view is only stored
 * by its setter, and ResetUpgradeMenuScroll later resets the scroll and snaps back to it, so the
 * selection has to be set before the reset for the snap to happen. The card label is rebuilt from
 * two cached counts whenever either one changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.Presenter.Menu;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Widgets.Garage;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    /// <summary>
    /// Upgrade menu of the selected vehicle: the component buttons, and the level stars, card
    /// progress and upgrade button of the selected component.
    /// </summary>
    public class VehicleSaleInfoUpgradeMenuView : AbstractAnimatorView, IVehicleSaleInfoUpgradeMenuView
    {
        [SerializeField] private Transform _vehicleComponentMenuButtonViewsRoot;
        [SerializeField] private ResetScrollRectWidget _scrollRectWidget;
        [SerializeField] private ScrollSnap _scrollSnap;
        [SerializeField] private SimpleButton _upgradeSelectedComponentButton;
        [SerializeField] private LevelStarsWidget _levelStarsWidget;
        [SerializeField] private TextMeshProUGUI _requiredCardLabel;

        /// <summary>
        /// Null until a selection is set; ResetUpgradeMenuScroll then only resets the scroll
        /// without snapping.
        /// </summary>
        private IVehicleComponentMenuButtonView _selectedVehicleComponentMenuButtonView;
        /// <summary>
        /// The two halves of the card label, both 0 at start; since each setter changes one and
        /// rebuilds the label, setting only a required count of 10 shows "0/10".
        /// </summary>
        private int _collectedCardToNextLevel;
        private int _requiredCardToNextLevel;

        public IViewButton UpgradeSelectedComponentButton
        {
            get { return _upgradeSelectedComponentButton; }
        }

        protected override IEntityPresenter CreatePresenter()
        {
            return new VehicleSaleInfoUpgradeMenuPresenter(this);
        }

        public void SetSelectedVehicleComponentMenuButtonView(IVehicleComponentMenuButtonView view)
        {
            _selectedVehicleComponentMenuButtonView = view;
        }

        /// <summary>
        /// Resets the scroll and brings the selected component button into view, if there is one.
        /// </summary>
        public void ResetUpgradeMenuScroll()
        {
            _scrollRectWidget.ResetScroll();
            if (_selectedVehicleComponentMenuButtonView != null)
            {
                ShowVehicleComponentMenuButtonView(_selectedVehicleComponentMenuButtonView);
            }
        }

        public void SetViewState(VehicleSaleInfoUpgradeMenuViewState state)
        {
            // Only the Selected state sets the animator's IsSelected bool; every other state
            // clears it.
            AnimatorStateSaver.SetBool("IsSelected", state == VehicleSaleInfoUpgradeMenuViewState.Selected);
        }

        public void SetVehicleComponentMenuButtonViews(IEnumerable<IVehicleComponentMenuButtonView> views)
        {
            // Each view must be an AbstractView: Cast throws InvalidCastException when the
            // sequence is enumerated if one is not.
            _vehicleComponentMenuButtonViewsRoot.AddChilds(views.Cast<AbstractView>().Select(x => x.transform));
        }

        public void SetCanUpgradeSelectedComponentCommandData(ICommandData commandData)
        {
            // Valid and prepared both follow the one IsOk result, so they are always set together.
            _upgradeSelectedComponentButton.IsValid = commandData.IsOk();
            _upgradeSelectedComponentButton.IsPrepare = commandData.IsOk();
        }

        public void SetSelectedComponentRemainCardsToNextLevel(int count)
        {
            // Only zero matters here: a count of 0 tells the stars to wait for an upgrade, while 3
            // or any other count clears that.
            _levelStarsWidget.SetIsWaitUpgrade(count == 0);
        }

        public void SetSelectedComponentRequiredCardToNextLevel(int count)
        {
            _requiredCardToNextLevel = count;
            UpdateRequiredCardsLabel();
        }

        public void SetSelectedComponentCollectedCardToNextLevel(int count)
        {
            _collectedCardToNextLevel = count;
            UpdateRequiredCardsLabel();
        }

        public void SetSelectedComponentCurrentLevel(int level)
        {
            _levelStarsWidget.SetCurrentLevel(level);
        }

        public void SetSelectedComponentMaxLevel(int level)
        {
            _levelStarsWidget.SetMaxLevel(level);
        }

        public void ShowVehicleComponentMenuButtonView(IVehicleComponentMenuButtonView view)
        {
            // The view must be an AbstractView or the cast throws; the scroll moves to it with
            // Lerp focusing.
            _scrollSnap.FocusTarget(((AbstractView)view).transform, ScrollSnapFocusType.Lerp);
        }

        public void SetUpgradeSelectedComponentButtonActive(bool active)
        {
            _upgradeSelectedComponentButton.SetActive(active);
        }

        private void UpdateRequiredCardsLabel()
        {
            // Collected 3 of required 10 shows as "3/10".
            _requiredCardLabel.text = string.Format("{0}/{1}", _collectedCardToNextLevel, _requiredCardToNextLevel);
        }
    }
}
