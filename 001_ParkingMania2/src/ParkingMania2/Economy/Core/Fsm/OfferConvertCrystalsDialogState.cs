using ParkingMania2.Economy.Cards;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Core.Fsm
{
    /// <summary>
    /// Offer to pay the lacking money with crystals, for a vehicle, for an upgrade or for a store
    /// card purchase. A vehicle's own card purchase (buying it) gets the vehicle's offer.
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
            VehicleCard vehicleCard = cardPurchase != null ? cardPurchase.Card as VehicleCard : null;
            if (vehicleCard != null && vehicleCard.Vehicle.CardPurchase == cardPurchase)
                model = vehicleCard.Vehicle;
            else if (cardPurchase != null)
                return ViewFactory.GetOrCreateView<IEntity, IAbstractOfferConvertCrystalsDialogView>(model);
            if (model is VehicleSaleInfo)
                return ViewFactory.GetOrCreateView<IEntity, IVehicleSaleInfoOfferConvertCrystalsDialogView>(model);
            return ViewFactory.GetOrCreateView<IEntity, IVehicleUpgradeCategoryConvertCrystalsDialogView>(model);
        }
    }
}
