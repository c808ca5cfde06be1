using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;

    /// <summary>
    /// A state in which one dialog is shown. Entering it builds the dialog's view for the model
    /// (the player when the show event carried none) unless the view is still there from before;
    /// the view is removed when a hide event leaves the state, or when the state's machine is
    /// deactivated with its parent state (entered again, the state builds it anew). Showing and
    /// hiding are announced with a ShowedHidedDialogControlEvent. A state whose dialog has no view
    /// in the game shows nothing but still takes its place in the machine.
    /// </summary>
    public abstract class DialogState : State, IDialogState
    {
        private readonly DialogType _dialogType;
        private IEntity _model;
        private IAbstractDialogView _dialogView;
        private bool _isShown;

        protected DialogState(DialogType dialogType, bool canProcessReturn, IFiniteStateMachine nestedFsm)
            : base(canProcessReturn, nestedFsm)
        {
            _dialogType = dialogType;
        }

        public IAbstractDialogView DialogView
        {
            get { return _dialogView; }
        }

        public DialogType DialogType
        {
            get { return _dialogType; }
        }

        public void SetModel(IEntity model)
        {
            _model = model;
        }

        public void CreateDialogView()
        {
            _dialogView = CreateView(_model ?? PlayerManager.Instance.Player);
            if (_dialogView != null)
            {
                _dialogView.DialogType = _dialogType;
                _dialogView.ShowDialog();
            }
            _isShown = true;
            GameEventSystem.Instance.AddEvent(new ShowedHidedDialogControlEvent(_dialogType, true));
        }

        public void DestroyDialogView(bool immediate)
        {
            if (!_isShown)
                return;

            if (_dialogView != null)
            {
                if (immediate)
                    _dialogView.HideDialogImmediate();
                else
                    _dialogView.HideDialog();
                _dialogView.DestroyView(immediate);
                _dialogView = null;
            }
            _isShown = false;
            GameEventSystem.Instance.AddEvent(new ShowedHidedDialogControlEvent(_dialogType, false));
        }

        /// <summary>
        /// Receives the show event that opens the dialog, so a state can keep what the event
        /// carries besides the model.
        /// </summary>
        public virtual void ProcessEvent(IControlEvent controlEvent)
        {
        }

        /// <summary>
        /// The view of this dialog for the model, or null where the game has none.
        /// </summary>
        protected virtual IAbstractDialogView CreateView(IEntity model)
        {
            return null;
        }

        protected override void OnActivated()
        {
            if (!_isShown)
                CreateDialogView();
        }

        protected override void OnDeactivated()
        {
            if (!IsActiveInHierarchy)
                DestroyDialogView(true);
        }
    }
}
