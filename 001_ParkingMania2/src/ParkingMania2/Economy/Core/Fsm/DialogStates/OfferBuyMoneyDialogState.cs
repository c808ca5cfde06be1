using ParkingMania2.Economy.MVPFramework.View;

namespace ParkingMania2.Economy.Core.Fsm
{
    public class OfferBuyMoneyDialogState : DialogState
    {
        public OfferBuyMoneyDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.OfferBuyMoney, canProcessReturn, nestedFsm)
        {
        }
    }
}
