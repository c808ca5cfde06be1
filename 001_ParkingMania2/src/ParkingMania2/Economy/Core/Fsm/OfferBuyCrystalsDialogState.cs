/*
 * Dialog state for the crystals offer. It shares IAbstractOfferDialogView with the money offer, so
 * only DialogType.OfferBuyCrystals tells the two dialogs apart.
 */
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class OfferBuyCrystalsDialogState : DialogState
    {
        public OfferBuyCrystalsDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.OfferBuyCrystals, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            return ViewFactory.GetOrCreateView<IEntity, IAbstractOfferDialogView>(model);
        }
    }
}
