using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// The store window, opened on the page the store button asked for.
    /// </summary>
    public class StoreWindowState : WindowState
    {
        public StoreWindowState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(UGUIRoot.WindowType.StoreMenu, canProcessReturn, nestedFsm)
        {
        }

        public StoreViewState StoreViewState { get; set; }

        /// <summary>
        /// Turns the shown store to the page; immediate skips the scrolling.
        /// </summary>
        public void ShowStoreViewState(bool immediate)
        {
            IStoreWindowView view = ViewFactory.GetView<IEntity, IStoreWindowView>(PlayerManager.Instance.Player);
            if (view != null)
                view.SetViewState(StoreViewState, immediate);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            ShowStoreViewState(true);
        }
    }
}
