/*
 * Uses the shared purchase confirmation unchanged for a suitcase purchase; fields, buttons and the
 * purchase itself all come from the base class.
 */
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Visualization.Views.Dialogs;

namespace ParkingMania2.Economy.Visualization.Presenters.Dialogs
{
    /// <summary>
    /// Confirms buying a suitcase.
    /// </summary>
    public class SuitcasePurchaseDialogPresenter : AbstractConfirmPurchaseDialogPresenter<SuitcasePurchase, ISuitcasePurchaseDialogView>
    {
        public SuitcasePurchaseDialogPresenter(ISuitcasePurchaseDialogView view) : base(view) { }
    }
}
