/*
 * Tutorial message dialog that carries a text key and a character name from its show event into
 * the view. ProcessEvent must receive the ShowMessageTutorialDialogControlEvent before CreateView
 * runs, because CreateView only copies the values stored by then.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs.TutorialDialog;
using ParkingMania2.Events;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// A tutorial message with the text key and character its show event names.
    /// </summary>
    public class MessageTutorialDialogState : DialogState
    {
        /// <summary>
        /// Both fields start null and keep the last values shown, so reopening without a new show
        /// event repeats the previous message.
        /// </summary>
        private string _textKey;
        private string _characterName;

        public MessageTutorialDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.MessageTutorial, canProcessReturn, nestedFsm)
        {
        }

        public override void ProcessEvent(IControlEvent controlEvent)
        {
            ShowMessageTutorialDialogControlEvent showEvent = controlEvent as ShowMessageTutorialDialogControlEvent;
            // Other event types return here and leave the stored key and name unchanged.
            if (showEvent == null)
                return;
            _textKey = showEvent.TextKey;
            _characterName = showEvent.CharacterName;
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            IMessageTutorialDialogView view = ViewFactory.GetOrCreateView<IEntity, IMessageTutorialDialogView>(model);
            // When no view comes back, nothing is set and null is returned.
            if (view != null)
            {
                view.SetTextKey(_textKey);
                view.SetCharacterName(_characterName);
            }
            return view;
        }
    }
}
