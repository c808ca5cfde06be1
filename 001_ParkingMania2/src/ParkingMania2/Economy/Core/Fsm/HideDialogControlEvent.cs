namespace ParkingMania2.Economy.Core.Fsm
{
    using System;
    using ParkingMania2.Economy.MVPFramework.View;

    /// <summary>
    /// Asks the dialog machines to hide a dialog of the given type. BeforeHide runs as the dialog
    /// is left, then AfterHide, both before the machine moves on; an immediate hide skips the hiding
    /// animation.
    /// </summary>
    public class HideDialogControlEvent : AbstractShowHideDialogControlEvent
    {
        public readonly Action BeforeHide;

        public readonly Action AfterHide;

        public readonly bool Immediate;

        public readonly HideDialogResult Result;

        public HideDialogControlEvent(DialogType dialogType, Action beforeHide, Action afterHide, bool immediate, HideDialogResult result)
            : base(dialogType, false)
        {
            BeforeHide = beforeHide;
            AfterHide = afterHide;
            Immediate = immediate;
            Result = result;
        }
    }
}
