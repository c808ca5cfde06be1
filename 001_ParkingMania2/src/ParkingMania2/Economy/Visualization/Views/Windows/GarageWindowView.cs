/*
 * Garage screen view paired with GarageWindowPresenter. It exposes its five serialized
 * notification buttons and parents incoming child views for the vehicle object, sale info, upgrade
 * and customize menus under Inspector-assigned roots. Screen modes are switched through the
 * animator state saver by trigger name. Award views are handed to the global award message widget
 * rather than kept here. Command results set whether the start, customize and upgrade buttons are
 * valid, and separate calls set each button's badge.
 */
using System.Collections;
using System.Collections.Generic;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Windows;
using ParkingMania2.Economy.Visualization.Views.Awards;
using ParkingMania2.Economy.Visualization.Views.Garage;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View;
using ParkingMania2.UGUI;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.Economy.Visualization.Views.Windows
{
    public class GarageWindowView : AbstractWindowView, IGarageWindowView
    {
        #region ParkingMania2.Economy.Visualization.Views.Windows.IGarageWindowView

        /// <summary>
        /// Buttons are exposed as interfaces so the presenter can subscribe and update badges
        /// without depending on the concrete components.
        /// </summary>
        public IViewNotificationButton StoreButton
        {
            get
            {
                return _storeButton;
            }
        }

        public IViewNotificationButton CarsButton
        {
            get
            {
                return _carsButton;
            }
        }

        public IViewNotificationButton UpgradeButton
        {
            get
            {
                return _upgradeButton;
            }
        }

        public IViewNotificationButton CustomizeButton
        {
            get
            {
                return _customizeButton;
            }
        }

        public IViewNotificationButton StartButton
        {
            get
            {
                return _startButton;
            }
        }

        #endregion

        #region ParkingMania2.Economy.Visualization.Views.Windows.IGarageWindowView

        /// <summary>
        /// Parent transforms for the sale info, upgrade menu and customize menu views passed in by
        /// the presenter.
        /// </summary>
        [SerializeField]
        private Transform _vehicleSaleInfoViewsRoot;

        [SerializeField]
        private Transform _vehicleSaleInfoUpgradeMenuViewRoot;

        [SerializeField]
        private Transform _vehicleSaleInfoCustomizeMenuViewRoot;

        [SerializeField]
        private NotificationButton _storeButton;

        [SerializeField]
        private NotificationButton _carsButton;

        [SerializeField]
        private NotificationButton _upgradeButton;

        [SerializeField]
        private NotificationButton _customizeButton;

        [SerializeField]
        private NotificationButton _startButton;

        [SerializeField]
        private ScrollRect _mainMenuScrollRect;

        #endregion

	    #region Overrider

        protected override IEntityPresenter CreatePresenter()
        {
            return new GarageWindowPresenter(this);
        }

		#endregion

		public void SetViewState(GarageViewState state)
		{
			// The enum value's name is used as the animator trigger, so each GarageViewState value
			// needs a trigger with the same name; renaming a value changes which trigger is set.
			AnimatorStateSaver.SetTrigger(state.ToString());
            AnimatorStateSaver.UpdateAnimator();
		}

        public void SetVehicleObjectGarageView(IVehicleObjectGarageView view)
        {
            // Unlike the other child views, this one is parented directly under the window's own
            // transform, and it is also registered as the target of the CameraGarage singleton.
            UGUITools.AddChild(transform, view.ToAbstractView().transform, false);
            CameraGarage.Instance.SetTargetVehicleObjectGarageView(view);
        }

        public void SetVehicleSaleInfoGarageView(IVehicleSaleInfoGarageView view)
        {
            UGUITools.AddChild(_vehicleSaleInfoViewsRoot, view.ToAbstractView().transform, false);
        }

        public void SetVehicleSaleInfoUpgradeMenuViews(IVehicleSaleInfoUpgradeMenuView view)
        {
            UGUITools.AddChild(_vehicleSaleInfoUpgradeMenuViewRoot, view.ToAbstractView().transform, false);
        }

        public void SetVehicleSaleInfoCustomizeMenuViews(IVehicleSaleInfoCustomizeMenuView view)
        {
            UGUITools.AddChild(_vehicleSaleInfoCustomizeMenuViewRoot, view.ToAbstractView().transform, false);
        }

        public void SetAwardViews(IEnumerable<IAbstractAwardVisualizerView> views)
        {
            // Each award is added to the shared message widget and nothing is stored in this view,
            // so calling again adds more messages.
            foreach (var awardVisualizerView in views)
            {
                UGUIRoot.Instance.MessageManager.AwardMessageWidget.AddMessage(awardVisualizerView);
            }
        }

        #region IPlayerVehicleView

        public void SetCanStart(ICommandData commandData)
        {
            // Valid only when the command reports ok; unlike the top panel's advertisement button,
            // no prepare flag is set here.
            _startButton.IsValid = commandData.IsOk();
        }

        public void SetCanRepair(ICommandData commandData)
        {
            
        }

        public void SetCanCustomize(ICommandData commandData)
        {
            _customizeButton.IsValid = commandData.IsOk();
        }

        public void SetCanUpgrade(ICommandData commandData)
        {
            _upgradeButton.IsValid = commandData.IsOk();
        }

        #endregion

        public void SetStoreNotificationActive(bool active, ulong count)
        {
            _storeButton.SetNotificationContent(active, count);
        }

        public void SetCarNotificationActive(bool active, ulong count)
        {
            _carsButton.SetNotificationContent(active, count);
        }

        public void SetUpgradeNotificationActive(bool active, ulong count)
        {
            _upgradeButton.SetNotificationContent(active, count);
        }

        /// <summary>
        /// The upgrade button carries two separate indicators: its notification badge and this
        /// possible-upgrade count.
        /// </summary>
        public void SetUpgradePossibleUpgradeActive(bool active, ulong count)
        {
            _upgradeButton.SetUpgradeContent(active, count);
        }

        public void SetCustomizeNotificationActive(bool active, ulong count)
        {
            _customizeButton.SetNotificationContent(active, count);
        }

        public void SetStartNotificationActive(bool active, ulong count)
        {
            _startButton.SetNotificationContent(active, count);
        }
    }
}
