/*
 * Shows the local save next to the remote one and turns the player's choice into a confirmation
 * request. SetViewFields gives the view the list from GetSaves and, when remote info exists, its
 * load result. The close and save-clicked handlers are attached after the base subscription and
 * detached before the base unsubscription. A click on a save wraps that save's meta info in a new
 * registered entity and raises the event that opens the apply-save confirmation.
 */
using System.Collections.Generic;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Presenter for the save comparison: this device's save and, once the cloud load has
    /// answered, the cloud save with the load result. Choosing a save asks to confirm it; the
    /// cloud save being compared is kept in AmazonMobileAnalytics.CloudSave for that confirmation.
    /// </summary>
    public class CompareSaveDialogPresenter : AbstractPresenter<CompareSaveEntity, ICompareSaveDialogView>
    {
        public CompareSaveDialogPresenter(ICompareSaveDialogView view) : base(view) { }


        /// <summary>
        /// Nothing is cached here; all view data is rebuilt in SetViewFields.
        /// </summary>
        protected override void UpdateViewCache(CompareSaveEntity model)
        {
        }


        protected override void SetViewFields(CompareSaveEntity model)
        {
            _view.SetSaves(GetSaves());
            if (model.RemotePlayerInfo != null)
            {
                _view.SetLoadResult(model.RemotePlayerInfo.LoadResult);
            }
        }


        protected override void SubscribeEvents(CompareSaveEntity model, ICompareSaveDialogView view)
        {
            base.SubscribeEvents(model, view);
            view.CloseButtonClicked += OnCloseButtonClicked;
            view.MetaInfoClicked += OnMetaInfoClicked;
        }


        protected override void UnsubscribeEvents(CompareSaveEntity model, ICompareSaveDialogView view)
        {
            view.CloseButtonClicked -= OnCloseButtonClicked;
            view.MetaInfoClicked -= OnMetaInfoClicked;
            base.UnsubscribeEvents(model, view);
        }


        protected virtual IEnumerable<PlayerMetaInfo> GetSaves()
        {
            // The local save always comes first. The remote save is appended only when remote info
            // is present, so the list has one or two entries.
            List<PlayerMetaInfo> saves = new List<PlayerMetaInfo> { _model.LocalPlayerMetaInfo };
            if (_model.RemotePlayerInfo != null)
            {
                saves.Add(_model.RemotePlayerInfo.Data.MetaInfo);
            }
            return saves;
        }


        protected virtual void OnCloseButtonClicked()
        {
            // The dialog type comes from the view at click time, and closing happens through a
            // queued event rather than a direct call.
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(_view.DialogType));
        }


        protected virtual void OnMetaInfoClicked(PlayerMetaInfo metaInfo)
        {
            // The remote info is stored whichever save was clicked, so the confirmation can reach
            // it later.
            AmazonMobileAnalytics.Instance.CloudSave = _model.RemotePlayerInfo;

            PlayerMetaInfoEntity entity = new PlayerMetaInfoEntity(metaInfo);
            // The entity is registered in the shared container and initialized before the event
            // carries it, so the confirmation receives a ready model.
            entity.Register(EntityContainer.Instance);
            entity.Initialize();
            GameEventSystem.Instance.AddEvent(new ShowConfirmApplySaveDialogControlEvent(entity));
        }
    }
}
