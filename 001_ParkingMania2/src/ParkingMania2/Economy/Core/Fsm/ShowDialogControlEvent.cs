namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;

    /// <summary>
    /// Asks the dialog machines to show a dialog of the given type for the model.
    /// </summary>
    public abstract class ShowDialogControlEvent : AbstractShowHideDialogControlEvent
    {
        public readonly IEntity Model;

        protected ShowDialogControlEvent(DialogType dialogType, IEntity model = null) : base(dialogType, true)
        {
            Model = model;
        }
    }
}
