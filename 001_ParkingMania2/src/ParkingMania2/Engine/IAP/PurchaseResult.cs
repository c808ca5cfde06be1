/*
 * Outcome codes of an in-app purchase: Ok means success, None with value 0 is the default, and the
 * other codes name a validation, store or user reason.
 */
namespace ParkingMania2.Engine.IAP
{
    public enum PurchaseResult
    {
        None,
        Ok,
        InvalidReceipt,
        InvalidProductId,
        InvalidTransactionId,
        InvalidPurchaseDate,
        InvalidReceiptHash,
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        Unknown
    }
}
