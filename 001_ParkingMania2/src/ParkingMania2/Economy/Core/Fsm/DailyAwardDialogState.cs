/*
 * Dialog state for the daily award. It fetches an IDailyAwardDialogView for the model from
 * ViewFactory and sets nothing on the view.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Items;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class DailyAwardDialogState : DialogState
    {
        public DailyAwardDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.DailyAward, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            return ViewFactory.GetOrCreateView<IEntity, IDailyAwardDialogView>(model);
        }
    }
}
