/*
 * Supplies the crystal conversion base with the command to run for a store card purchase, which is
 * the purchase's own purchase command; everything else comes from the base.
 */
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.MissionLogic.Campaign;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Converts crystals for a store card purchase.
    /// </summary>
    public class OfferConvertCrystalsDialogPresenter : AbstractOfferConvertCrystalsDialogPresenter<CardPurchase, IAbstractOfferConvertCrystalsDialogView>
    {
        public OfferConvertCrystalsDialogPresenter(IAbstractOfferConvertCrystalsDialogView view) : base(view) { }

        protected override ICommand GetBuyCommand()
        {
            return _model.GetPurchaseCommand();
        }
    }
}
