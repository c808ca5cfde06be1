using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Offer to buy the cards that are lacking; lacking repair cards get the repair offer, a
    /// vehicle's or an upgrade category's cards the plain cards offer.
    /// </summary>
    public class OfferBuyCardsDialogState : DialogState
    {
        public OfferBuyCardsDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.OfferBuyCards, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            if (model is ItemQuantity)
                return ViewFactory.GetOrCreateView<IEntity, IRepairOfferBuyCardsDialogView>(model);
            return ViewFactory.GetOrCreateView<IEntity, IAbstractOfferBuyCardsDialogView>(model);
        }
    }
}
