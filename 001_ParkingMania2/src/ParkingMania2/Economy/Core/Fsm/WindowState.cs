using ParkingMania2.UGUI;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A state that shows one window of the UI root; the window shown next replaces it.
    /// </summary>
    public class WindowState : State
    {
        private readonly UGUIRoot.WindowType _windowType;

        public WindowState(UGUIRoot.WindowType windowType, bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(canProcessReturn, nestedFsm)
        {
            _windowType = windowType;
        }

        protected override void OnActivated()
        {
            UGUIRoot.Instance.ShowWindow(_windowType);
        }
    }
}
