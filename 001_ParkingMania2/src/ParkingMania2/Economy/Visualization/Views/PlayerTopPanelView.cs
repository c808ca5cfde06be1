/*
 * Serves as the view half of the player's top bar. It builds a PlayerTopPanelPresenter around
 * itself and exposes its serialized buttons through the view interface. The presenter then pushes
 * state in through separate setters, so it can update each piece on its own: child bar views,
 * notification badges, the advertisement counters and the advertisement flags. Child views such as
 * the experience, money, crystal and vehicle sale info panels are reparented under root transforms
 * assigned in the Inspector. The Android back key is passed on as the ApplicationQuitButtonClicked
 * event.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.MissionLogic.Campaign.Commands;
using ParkingMania2.MissionLogic.Campaign.View.TopPanel;
using ParkingMania2.UGUI.Extension;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.Economy.Visualization.Views
{
    public class PlayerTopPanelView : AbstractView, IPlayerTopPanelView
    {
        #region ParkingMania2.Economy.Visualization.Views.IPlayerTopPanelView

        /// <summary>
        /// Raised with no arguments when the Android back key reaches this panel; if no handler is
        /// attached, nothing happens.
        /// </summary>
        public event Action ApplicationQuitButtonClicked;

        /// <summary>
        /// The serialized button components are exposed only through interfaces, so the presenter
        /// can subscribe to clicks and drive badges without depending on the concrete widget types.
        /// </summary>
        public IViewNotificationButton BackButton
        {
            get
            {
                return _backButton;
            }
        }

        public IViewNotificationButton BankButton
        {
            get
            {
                return _bankButton;
            }
        }

        public IViewNotificationButton GarageButton
        {
            get
            {
                return _garageButton;
            }
        }

        public IViewNotificationButton SettingsButton
        {
            get
            {
                return _settingsButton;
            }
        }

        public IViewButton AdvertisementButton
        {
            get
            {
                return _advertisementButton;
            }
        }

        #endregion

        #region IPlayerTopPanelView

        /// <summary>
        /// Parent transforms that receive the views handed over by the matching Set...View methods
        /// below.
        /// </summary>
        [SerializeField]
        private Transform _playerExperienceBarViewRoot;

        [SerializeField]
        private Transform _playerMoneyBarViewRoot;

        [SerializeField]
        private Transform _playerCrystalBarViewRoot;

        [SerializeField]
        private Transform _vehicleSaleInfoTopPanelViewsRoot;

        [SerializeField]
        private NotificationButton _garageButton;

        [SerializeField]
        private NotificationButton _backButton;

        [SerializeField]
        private NotificationButton _bankButton;

        [SerializeField]
        private NotificationButton _settingsButton;

        [SerializeField]
        private SimpleButton _advertisementButton;

        #endregion

        #region Overrider

        /// <summary>
        /// Supplies the presenter paired with this view; the presenter gets this instance and
        /// drives it only through IPlayerTopPanelView.
        /// </summary>
        protected override IEntityPresenter CreatePresenter()
        {
            return new PlayerTopPanelPresenter(this);
        }

        /// <summary>
        /// Ignores the caller's flag and always passes true to the base, so destroying this panel
        /// also requests that it be disabled.
        /// </summary>
        public override void DestroyView(bool andDisable = false)
        {
            base.DestroyView(true);
        }

        #endregion

        /// <summary>
        /// Treats the Android back key as a quit request by raising the same event; it is virtual
        /// so a subclass can change that behaviour.
        /// </summary>
        public virtual void OnAndroidBackButtonClick()
        {
            OnApplicationQuitButtonClick();
        }

        public void SetVehicleSaleInfoTopPanelView(IVehicleSaleInfoTopPanelView view)
        {
            // Each child view is turned back into its AbstractView component to reach its
            // transform, and then attached with false as AddChild's last argument, as in every
            // attach in this class.
            UGUITools.AddChild(_vehicleSaleInfoTopPanelViewsRoot, view.ToAbstractView().transform, false);
        }

        public void SetPlayerExperienceBarView(IPlayerExperienceBarView view)
        {
            UGUITools.AddChild(_playerExperienceBarViewRoot, view.ToAbstractView().transform, false);
        }

        public void SetPlayerMoneyBarView(IPlayerMoneyBarView view)
        {
            UGUITools.AddChild(_playerMoneyBarViewRoot, view.ToAbstractView().transform, false);
        }

        public void SetPlayerCrystalBarView(IPlayerCrystalBarView view)
        {
            UGUITools.AddChild(_playerCrystalBarViewRoot, view.ToAbstractView().transform, false);
        }

        /// <summary>
        /// Each notification setter passes the active flag and badge count unchanged to the
        /// matching button.
        /// </summary>
        public void SetGarageNotificationActive(bool active, ulong count)
        {
            _garageButton.SetNotificationContent(active, count);
        }

        public void SetBackNotificationActive(bool active, ulong count)
        {
            _backButton.SetNotificationContent(active, count);
        }

        public void SetBankNotificationActive(bool active, ulong count)
        {
            _bankButton.SetNotificationContent(active, count);
        }

        public void SetSettingsNotificationActive(bool active, ulong count)
        {
            _settingsButton.SetNotificationContent(active, count);
        }

        public void SetAdvertisementAvailableCount(int count)
        {
            // Fills the #NUM1# placeholder and re-localizes right away so the label redraws;
            // #NUM2# comes from the max-count setter, and each call renders with whatever
            // parameters are already set.
            _advertisementButton.LocalizedText.AddParameter("#NUM1#", count);
            _advertisementButton.LocalizedText.Localize();
        }

        public void SetAdvertisementMaxAvailableCount(int count)
        {
            _advertisementButton.LocalizedText.AddParameter("#NUM2#", count);
            _advertisementButton.LocalizedText.Localize();
        }

        public void SetCanShowAdvertisement(ICommandData commandData)
        {
            // IsValid follows IsOk, while IsPrepare is true for every status except Error. For
            // example, NotEnoughItems leaves IsPrepare true and IsValid as IsOk reports, but Error
            // clears IsPrepare.
            _advertisementButton.IsValid = commandData.IsOk();
            _advertisementButton.IsPrepare = commandData.CommandStatus != CommandStatus.Error;
        }

        public void SetAdvertisementRemainTime(float time)
        {

        }

        private void OnApplicationQuitButtonClick()
        {
            // Copying the delegate to a local before the null check means the last subscriber
            // cannot detach between the check and the call.
            var handler = ApplicationQuitButtonClicked;

            if (handler != null)
                handler();
        }
    }
}
