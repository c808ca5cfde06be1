/*
 * Keeps the loading window's progress bar in step with loading. Each event handed to this state is
 * read as a load progress event, and its Progress goes to the current player's loading view.
 */
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The loading window; load progress events move its progress bar.
    /// </summary>
    public class LoadingWindowState : WindowState, IProcessEventState
    {
        public LoadingWindowState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(UGUIRoot.WindowType.LoadingMenu, canProcessReturn, nestedFsm)
        {
        }

        public void ProcessEvent(IControlEvent controlEvent)
        {
            ILoadingWindowView view = ViewFactory.GetView<IEntity, ILoadingWindowView>(PlayerManager.Instance.Player);
            // GetView only looks a view up, so progress that arrives before the view exists is
            // dropped. Any event not derived from AbstractLoadProgressEvent throws
            // InvalidCastException at the cast.
            if (view != null)
                view.SetLoadingProgress(((AbstractLoadProgressEvent)controlEvent).Progress);
        }
    }
}
