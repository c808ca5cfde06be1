using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Offer to pay the lacking money with crystals, for a vehicle or for an upgrade. A vehicle's
    /// card purchase gets the vehicle's offer.
    /// </summary>
    public class OfferConvertCrystalsDialogState : DialogState
    {
        public OfferConvertCrystalsDialogState(bool canProcessReturn, IFiniteStateMachine nestedFsm = null)
            : base(DialogType.ConvertCrystals, canProcessReturn, nestedFsm)
        {
        }

        protected override IAbstractDialogView CreateView(IEntity model)
        {
            CardPurchase cardPurchase = model as CardPurchase;
            if (cardPurchase != null && cardPurchase.Card is VehicleCard)
                model = ((VehicleCard)cardPurchase.Card).Vehicle;
            if (model is VehicleSaleInfo)
                return ViewFactory.GetOrCreateView<IEntity, IVehicleSaleInfoOfferConvertCrystalsDialogView>(model);
            return ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeCategoryConvertCrystalsDialogView>(model);
        }
    }
}
