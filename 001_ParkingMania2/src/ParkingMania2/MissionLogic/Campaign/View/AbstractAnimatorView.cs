using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    /// <summary>
    /// View whose states are shown through the animator state saver on the same object.
    /// </summary>
    [RequireComponent(typeof(AnimatorStateSaver))]
    public abstract class AbstractAnimatorView : AbstractView
    {
        private AnimatorStateSaver _animatorStateSaver;

        protected AnimatorStateSaver AnimatorStateSaver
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
