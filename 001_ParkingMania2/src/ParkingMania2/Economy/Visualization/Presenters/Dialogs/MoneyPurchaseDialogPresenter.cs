/*
 * Uses the shared purchase confirmation unchanged for a money purchase; fields, buttons and the
 * purchase itself all come from the base class.
 */
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Confirms buying money for crystals.
    /// </summary>
    public class MoneyPurchaseDialogPresenter : AbstractConfirmPurchaseDialogPresenter<MoneyPurchase, IMoneyPurchaseDialogView>
    {
        public MoneyPurchaseDialogPresenter(IMoneyPurchaseDialogView view) : base(view) { }
    }
}
