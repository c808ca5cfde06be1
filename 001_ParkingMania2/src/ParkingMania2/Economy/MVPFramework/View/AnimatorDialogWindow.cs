using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.Economy.MVPFramework.View
{
    /// <summary>
    /// Dialog window whose content is driven by the animator state saver beside it.
    /// </summary>
    [RequireComponent(typeof(AnimatorStateSaver))]
    public class AnimatorDialogWindow : DialogWindow
    {
        private AnimatorStateSaver _animatorStateSaver;

        public AnimatorStateSaver AnimatorStateSaver
        {
            get
            {
                if (_animatorStateSaver == null)
                {
                    _animatorStateSaver = GetComponent<AnimatorStateSaver>();
                }
                return _animatorStateSaver;
            }
        }
    }
}
