using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Button hint of a tutorial step: the step itself waits for the game button's event, so
    /// there is nothing to bind.
    /// </summary>
    public class ButtonClickTutorialDialogPresenter : AbstractPresenter<IEntity, IButtonClickTutorialDialogView>
    {
        public ButtonClickTutorialDialogPresenter(IButtonClickTutorialDialogView view) : base(view) { }

        protected override void UpdateViewCache(IEntity model)
        {
        }

        protected override void SetViewFields(IEntity model)
        {
        }
    }
}
