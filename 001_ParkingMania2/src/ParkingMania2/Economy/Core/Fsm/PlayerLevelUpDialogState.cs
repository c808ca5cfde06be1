using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class PlayerLevelUpDialogState : DialogState
    {
        public PlayerLevelUpDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.PlayerLevelUp, canProcessReturn, nestedFsm)
        {
        }

        /// <summary>
        /// The player's level is raised as the dialog opens, which adds the level's award from the
        /// config.
        /// </summary>
        protected override IAbstractDialogView CreateView(IEntity model)
        {
            ((Player)model).UpdateLevel();
            return ViewFactory.GetOrCreateView<IEntity, IAbstractConfirmDialogView>(model);
        }
    }
}
