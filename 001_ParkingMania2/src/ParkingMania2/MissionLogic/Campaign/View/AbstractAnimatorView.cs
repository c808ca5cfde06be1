using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.UGUI.Widgets;
using UnityEngine;

namespace ParkingMania2.MissionLogic.Campaign.View
{
    /// <summary>
    /// View whose states are played by the animator state saver on its own object.
    /// </summary>
    [RequireComponent(typeof(AnimatorStateSaver))]
    public abstract class AbstractAnimatorView : AbstractView
    {
    }
}
