/*
 * Abstract control event holding a DialogType and a Show flag, both set once by the constructor
 * and exposed as public readonly fields.
 */
namespace ParkingMania2.Economy.Core.Fsm
{
    using ParkingMania2.Economy.MVPFramework.View;


    public abstract class AbstractShowHideDialogControlEvent : AbstractControlEvent
    {
        public readonly DialogType DialogType;

        public readonly bool Show;

        protected AbstractShowHideDialogControlEvent(DialogType dialogType, bool show)
        {
            this.DialogType = dialogType;

            this.Show = show;
        }
    }
}
