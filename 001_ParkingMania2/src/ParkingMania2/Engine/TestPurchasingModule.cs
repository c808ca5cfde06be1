using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace ParkingMania2.Engine
{
    public class TestPurchasingModule : AbstractPurchasingModule
    {
        public TestPurchasingModule()
        {
        }

        /// <summary>
        /// Binding and registration both happen here, when Unity IAP configures the module.
        /// </summary>
        public override void Configure()
        {
            BindConfiguration<IAppleConfiguration>(new TestAppleConfiguation());

            BindExtension<IAppleExtensions>(new TestAppleExtensions());

            RegisterStore(AppleAppStore.Name, new TestStore());
        }
    }

    public class TestAppleConfiguation : IAppleConfiguration, IStoreConfiguration
    {
        public TestAppleConfiguation()
        {
        }

        public string appReceipt
        {
            // Plain text, not a base64 receipt.
            get { return "This is a fake receipt. When running on an Apple store, a base64 encoded App Receipt would be returned"; }
        }

        public bool canMakePayments
        {
            // Always reports that payments are allowed.
            get { return true; }
        }
    }

    public class TestStore : IStore
    {
        private IStoreCallback _callback;

        /// <summary>
        /// Keyed by store-specific id, matching the ids registered in IAPManager.Initialize. The
        /// table is static, so every TestStore shares it.
        /// </summary>
        private static Dictionary<string, ProductMetadata> _products = new Dictionary<string, ProductMetadata>()
        {
            {"com.torralio.parkingmania3d.gems1", new ProductMetadata("0.99$", "Fistful of Gems", "desctiption", "USD", 0.99m)},
            {"com.torralio.parkingmania3d.gems5", new ProductMetadata("4.99$", "Bag of Gems", "desctiption", "USD", 4.99m)},
            {"com.torralio.parkingmania3d.gems10", new ProductMetadata("9.99$", "Bucket of Gems", "desctiption", "USD", 9.99m)},
            {"com.torralio.parkingmania3d.gems20", new ProductMetadata("19.99$", "Barrel of Gems", "desctiption", "USD", 19.99m)},
            {"com.torralio.parkingmania3d.gems50", new ProductMetadata("49.99$", "Trailer of Gems", "desctiption", "USD", 49.99m)},
        };

        public static Dictionary<string, ProductMetadata> Products
        {
            get { return _products; }
        }

        /// <summary>
        /// Must be called before RetrieveProducts or Purchase, since both use the stored callback.
        /// </summary>
        public void Initialize(IStoreCallback callback)
        {
            _callback = callback;
        }

        public void RetrieveProducts(System.Collections.ObjectModel.ReadOnlyCollection<ProductDefinition> products)
        {
            // Every requested definition is returned, so none is reported unavailable. An id
            // missing from the table gets placeholder metadata priced at 0.99 USD.
            _callback.OnProductsRetrieved(products.Select(p => new ProductDescription(p.storeSpecificId,
                !_products.ContainsKey(p.storeSpecificId) ? new ProductMetadata("0.99", "unknown", "desctiption", "USD", 0.99m) : _products[p.storeSpecificId])).ToList());
        }

        /// <summary>
        /// Succeeds immediately with a random receipt and transaction id; the receipt is not signed
        /// by any store.
        /// </summary>
        public void Purchase(ProductDefinition product, string developerPayload)
        {
            TorralioLogger.LogFormat("TestStore: Product {0} was purchased", product.id);
            _callback.OnPurchaseSucceeded(product.storeSpecificId, 
                "receipt_" + new System.Random().Next(), "new_transaction_id_" + new System.Random().Next());
        }

        public void FinishTransaction(ProductDefinition product, string transactionId)
        {
            // Only logs and tracks nothing, so finishing a transaction changes no state.
            TorralioLogger.LogFormat("TestStore: Transaction {0} was finished, {1}", transactionId, product.id);
            
        }
    }
}
