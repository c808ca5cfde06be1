using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Asks to take an award kept on the player. Confirming applies it and removes it from the
    /// player's awards; closing leaves it there, to be asked again.
    /// </summary>
    public class ConfirmApplyAwardDialogPresenter : AbstractConfirmDialogPresenter<IAward, IConfirmApplyAwardDialogView>
    {
        public ConfirmApplyAwardDialogPresenter(IConfirmApplyAwardDialogView view) : base(view) { }

        protected override void SetViewFields(IAward model)
        {
            base.SetViewFields(model);
            _view.SetAwardType(model.AwardType);
        }

        protected override void ConfirmButtonClicked()
        {
            _model.ApplyAward();
            PlayerManager.Instance.Player.RemoveAward(_model);
        }

        protected override void CloseButtonClicked()
        {
        }
    }
}
