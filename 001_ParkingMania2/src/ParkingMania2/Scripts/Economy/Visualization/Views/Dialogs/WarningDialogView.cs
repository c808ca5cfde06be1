/*
 * Shows a warning whose title and description keys come from DialogsKeyBuilder for the given
 * WarningDialogViewState. Clicks on the close button are raised as CloseButtonClicked for the
 * WarningDialogPresenter made in CreatePresenter, or another listener, to act on. The view itself
 * never closes anything.
 */
using System;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Presenters;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.LocalizationSystem.Components;
using ParkingMania2.UGUI.Extension;
using UnityEngine;

namespace ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs
{
    /// <summary>
    /// Warning with the title and description of its view state; the close click is passed on as
    /// an event.
    /// </summary>
    public class WarningDialogView : AbstractDialogView, IWarningDialogView
    {
        #region Fields

        [SerializeField]
        private LocalizedText _titleLabel;

        [SerializeField]
        private LocalizedText _descriptionLabel;

        [SerializeField]
        private SimpleButton _closeButton;

        #endregion

        public event Action CloseButtonClicked;

        protected override IEntityPresenter CreatePresenter()
        {
            return new WarningDialogPresenter(this);
        }

        #region IWarningDialogView

        public void SetViewState(WarningDialogViewState state)
        {
            // Both keys are derived from the same state, so title and description always change
            // together.
            _titleLabel.SourceString = DialogsKeyBuilder.BuildWarningDialogTitleKey(state);
            _descriptionLabel.SourceString = DialogsKeyBuilder.BuildWarningDialogDescriptionKey(state);
        }

        #endregion

        #region Unity event methods

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed only while enabled and removed on disable, so each enable adds the
            // handler once.
            _closeButton.ButtonClicked += OnCloseButtonClicked;
        }

        protected override void OnDisable()
        {
            _closeButton.ButtonClicked -= OnCloseButtonClicked;
            base.OnDisable();
        }

        #endregion

        private void OnCloseButtonClicked()
        {
            // Copying the delegate before the null check means an unsubscribe between check and
            // call cannot leave a null to invoke.
            var handler = CloseButtonClicked;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
