/*
 * Unity view for the in-mission pause dialog, paired with an InGamePauseDialogPresenter. Each
 * serialized button is bound in OnEnable to a private handler that raises the matching public
 * event, and unbound in OnDisable, so a disabled dialog raises nothing. The Android back key
 * reuses the close path only while the close button is active and enabled. A job progress view,
 * when one is given, is parented under its root.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    /// <summary>
    /// Pause dialog of a running mission: close, restart, quit and settings buttons, and the job
    /// progress under _jobMissionElementProgressViewRoot. The Android back button counts as close.
    /// </summary>
    public class InGamePauseDialogView : AbstractDialogView, IInGamePauseDialogView
    {
        [SerializeField] private SimpleButton _closeButton;
        [SerializeField] private SimpleButton _restartButton;
        [SerializeField] private SimpleButton _quitButton;
        [SerializeField] private SimpleButton _settingsButton;
        [SerializeField] private Transform _jobMissionElementProgressViewRoot;

        public event Action CloseButtonClicked;

        public event Action RestartButtonClicked;

        public event Action QuitButtonClicked;

        public event Action SettingsButtonClicked;

        protected override IEntityPresenter CreatePresenter()
        {
            return new InGamePauseDialogPresenter(this);
        }

        public void OnAndroidBackButtonClick()
        {
            // Checking isActiveAndEnabled keeps the back key from closing the dialog while the
            // close button is hidden or disabled.
            if (_closeButton.isActiveAndEnabled)
            {
                OnCloseButtonClicked();
            }
        }

        /// <summary>
        /// Null while the player has no job.
        /// </summary>
        public void SetJobMissionElementProgressView(IAbstractDailyMissionElementProgressView view)
        {
            if (view != null)
            {
                // This method removes nothing, so each call with a view adds one more child under
                // the root.
                _jobMissionElementProgressViewRoot.AddChild(view.ToAbstractView().transform, false);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            _closeButton.ButtonClicked += OnCloseButtonClicked;
            _restartButton.ButtonClicked += OnRestartButtonClicked;
            _quitButton.ButtonClicked += OnQuitButtonClicked;
            _settingsButton.ButtonClicked += OnSettingsButtonClicked;
        }

        protected override void OnDisable()
        {
            _closeButton.ButtonClicked -= OnCloseButtonClicked;
            _restartButton.ButtonClicked -= OnRestartButtonClicked;
            _quitButton.ButtonClicked -= OnQuitButtonClicked;
            _settingsButton.ButtonClicked -= OnSettingsButtonClicked;

            base.OnDisable();
        }

        private void OnCloseButtonClicked()
        {
            Raise(CloseButtonClicked);
        }

        private void OnRestartButtonClicked()
        {
            Raise(RestartButtonClicked);
        }

        private void OnQuitButtonClicked()
        {
            Raise(QuitButtonClicked);
        }

        private void OnSettingsButtonClicked()
        {
            Raise(SettingsButtonClicked);
        }

        /// <summary>
        /// Shared null check for the four events: with no subscriber a click does nothing. The
        /// delegate is read into a parameter, so the check and the call use the same delegate.
        /// </summary>
        private static void Raise(Action handler)
        {
            if (handler != null)
            {
                handler();
            }
        }
    }
}
