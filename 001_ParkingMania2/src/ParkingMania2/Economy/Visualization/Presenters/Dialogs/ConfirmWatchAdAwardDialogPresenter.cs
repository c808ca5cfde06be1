/*
 * Presents the offer to watch a rewarded ad for an award and keeps the view's watch option in step
 * with ad readiness. Readiness becomes command data in one place, and that data is used both for
 * the view and for the confirm click. While the presenter is subscribed, the manager's
 * ready-changed event re-sends that data to the view. Confirming either starts the ad and applies
 * the award on an accepted result, or raises a warning built from the failed command data.
 */
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Engine;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.MissionLogic.Campaign.Commands;
using UniRx;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Offers an award for watching an ad. Confirming shows a rewarded ad when one is ready and
    /// applies the award once it was finished or skipped; without an ad a warning explains why.
    /// </summary>
    public class ConfirmWatchAdAwardDialogPresenter : AbstractConfirmDialogPresenter<IAward, IConfirmWatchAdAwardDialogView>
    {
        public ConfirmWatchAdAwardDialogPresenter(IConfirmWatchAdAwardDialogView view) : base(view) { }

        protected override void SetViewFields(IAward model)
        {
            base.SetViewFields(model);
            _view.SetAwardType(model.AwardType);
            _view.SetCanShowAdvertisement(GetCanShowAdvertisementCommandData());
        }

        protected override void SubscribeEvents(IAward model, IConfirmWatchAdAwardDialogView view)
        {
            base.SubscribeEvents(model, view);
            AdvertisementsManager.Instance.IsReadyChanged += OnAdvertisementsIsReadyChanged;
        }

        protected override void UnsubscribeEvents(IAward model, IConfirmWatchAdAwardDialogView view)
        {
            AdvertisementsManager.Instance.IsReadyChanged -= OnAdvertisementsIsReadyChanged;
            base.UnsubscribeEvents(model, view);
        }

        protected override void ConfirmButtonClicked()
        {
            ICommandData commandData = GetCanShowAdvertisementCommandData();
            // Readiness is checked again on click, since it may have changed after the view was
            // last set.
            if (commandData.IsOk())
            {
                // The dialog closes right away, so the award is kept here for the ad's result.
                IAward award = _model;
                // ShowVideoAds returns an observable of show results. Only Finished or Skipped
                // lead to ApplyAward; any other result leaves the award unapplied.
                AdvertisementsManager.Instance.ShowVideoAds()
                    .Where(r => r == AdsShowResult.Finished || r == AdsShowResult.Skipped)
                    .Subscribe(r => award.ApplyAward());
            }
            else
            {
                // The warning's key is built from the error command data, not from the award.
                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(DialogsKeyBuilder.BuildConfirmRepairWatchAdButtonKey(commandData)));
            }
        }

        protected override void CloseButtonClicked()
        {
        }

        private ICommandData GetCanShowAdvertisementCommandData()
        {
            // A ready manager maps to the shared Ok data, and one that is not ready maps to data
            // with Error status.
            return AdvertisementsManager.Instance.IsReady ? CommandData.Ok : CommandData.GetData(CommandStatus.Error);
        }

        private void OnAdvertisementsIsReadyChanged(bool isReady)
        {
            // Ignores the passed flag and reads IsReady again.
            SetViewField(() => _view.SetCanShowAdvertisement(GetCanShowAdvertisementCommandData()));
        }
    }
}
