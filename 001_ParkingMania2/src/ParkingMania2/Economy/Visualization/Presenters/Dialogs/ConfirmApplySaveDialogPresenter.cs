using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Events.Events;
using ParkingMania2.LocalizationSystem;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Presenter for the confirmation of the save chosen in the save comparison. Confirming ends
    /// the comparison: this device's save is kept as it is, or the cloud save being compared
    /// replaces it and the player is told the outcome.
    /// </summary>
    public class ConfirmApplySaveDialogPresenter : AbstractConfirmDialogPresenter<PlayerMetaInfoEntity, IConfirmApplySaveDialogView>
    {
        public ConfirmApplySaveDialogPresenter(IConfirmApplySaveDialogView view) : base(view) { }


        protected override void SetViewFields(PlayerMetaInfoEntity model)
        {
            base.SetViewFields(model);
            _view.SetMetaInfoType(model.MetaInfo.MetaInfoType);
        }


        protected override void CloseButtonClicked()
        {
        }


        protected override void ConfirmButtonClicked()
        {
            GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
            if (_model.MetaInfo.MetaInfoType == PlayerMetaInfoType.Cloud)
            {
                CloudLoadResult loadResult = AmazonMobileAnalytics.Instance.ApplySave(AmazonMobileAnalytics.Instance.CloudSave.Data.RawSaveData);
                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(CompareSaveKeyBuilder.BuildDescriptionKey(loadResult)));
            }
        }
    }
}
