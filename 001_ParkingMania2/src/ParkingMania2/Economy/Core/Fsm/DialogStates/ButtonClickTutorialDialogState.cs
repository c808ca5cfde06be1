using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Scripts.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class ButtonClickTutorialDialogState : DialogState
    {
        public ButtonClickTutorialDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.SelectTutorial, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            return ViewFactory.GetOrCreateView<IEntity, IButtonClickTutorialDialogView>(model);
        }
    }
}
