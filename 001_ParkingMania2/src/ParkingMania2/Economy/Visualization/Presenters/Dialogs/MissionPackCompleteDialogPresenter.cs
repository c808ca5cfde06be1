using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Presenter for the dialog shown once every mission of a pack is finished. Answering it, by
    /// confirm or close, completes the pack; until then the map offers the dialog again.
    /// </summary>
    public class MissionPackCompleteDialogPresenter : AbstractConfirmDialogPresenter<MissionPack, IMissionPackCompleteDialogView>
    {
        public MissionPackCompleteDialogPresenter(IMissionPackCompleteDialogView view) : base(view) { }


        protected override void SetViewFields(MissionPack model)
        {
            base.SetViewFields(model);
            _view.SetRequiredVehicleId(model.GetRequiredVehicleId());
        }


        protected override void CloseButtonClicked()
        {
            _model.Complete();
        }


        protected override void ConfirmButtonClicked()
        {
            _model.Complete();
        }
    }
}
