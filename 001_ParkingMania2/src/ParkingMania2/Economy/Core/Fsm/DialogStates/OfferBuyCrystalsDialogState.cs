using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class OfferBuyCrystalsDialogState : DialogState
    {
        public OfferBuyCrystalsDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.OfferBuyCrystals, canProcessReturn, nestedFsm)
        {
        }
    }
}
