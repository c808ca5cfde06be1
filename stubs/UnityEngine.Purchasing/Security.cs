// Stand-in for the Unity engine (UnityEngine.Purchasing): receipt validation. It holds no store keys and no signature check, so it accepts no receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public enum GooglePurchaseState { Purchased, Cancelled, Refunded }

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public string transactionID { get; private set; }
		public GooglePurchaseState purchaseState { get; private set; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; private set; }
		public DateTime purchaseDate { get; private set; }
		public string transactionID { get; private set; }
		public string originalTransactionIdentifier { get; private set; }
		public DateTime cancellationDate { get; private set; }
		public int quantity { get; private set; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		// Every receipt is refused: there is no key to check its signature against.
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			throw new IAPSecurityException("Invalid receipt: no store key to validate it against");
		}
	}
}
