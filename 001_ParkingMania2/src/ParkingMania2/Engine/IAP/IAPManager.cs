/*
 * Connects Unity IAP to the player's game store. Initialize registers five consumable gem products
 * and a receipt validator, then hands this listener to UnityPurchasing, which answers through
 * OnInitialized or OnInitializeFailed. After that, InitiatePurchase looks the product up in the
 * cached Products list and asks the store controller to buy it, and the store replies through
 * ProcessPurchase or OnPurchaseFailed. Both replies find the matching IAPPurchases entry by
 * generic or store-specific id and report the outcome through CompletePurchase or FailPurchase. On
 * iPhone and Android a purchase counts only when a validated receipt names the purchased product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using ParkingMania2.Events;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Store;
using ParkingMania2.Economy.Config;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Events.Events;

namespace ParkingMania2.Engine.IAP
{
    using GameEventSystem = ParkingMania2.Events.GameEventSystem;
    /// <summary>
    /// Single shared listener: after Initialize, Unity IAP holds this object and calls its
    /// IStoreListener methods.
    /// </summary>
    public class IAPManager : IStoreListener
    {
        private const string WarningTextKey = "iap_manager.warning.text";
        
        /// <summary>
        /// Stays empty until OnInitialized fills it, so before then GetProductById finds nothing
        /// and InitiatePurchase never reaches the still-null controller.
        /// </summary>
        public List<Product> Products = new List<Product>();
        /// <summary>
        /// Set only in OnInitialized and used only by InitiatePurchase.
        /// </summary>
        private IStoreController controller;
        private IExtensionProvider extensions;
        /// <summary>
        /// Created in Initialize before UnityPurchasing.Initialize, so it exists before any
        /// ProcessPurchase callback can run.
        /// </summary>
        private CrossPlatformValidator _validator;
        private static IAPManager _instance;

        /// <summary>
        /// Private, so instances come only from Instance.
        /// </summary>
        private IAPManager()
        {
        }

        public static IAPManager Instance
        {
            get
            {
                // Created on first access and reused after that.
                return _instance ?? (_instance = new IAPManager());
            }
        }

        /// <summary>
        /// Must run before any purchase. The outcome arrives later through OnInitialized or
        /// OnInitializeFailed.
        /// </summary>
        public void Initialize()
        {
            var iapStoreBuilder =
                ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Each product is keyed by its generic id and uses the same store-specific id on
            // Google Play and the Apple App Store, so the lookups below may match either form.
            iapStoreBuilder.AddProduct("gems1", ProductType.Consumable, new IDs()
            {
                {"com.torralio.parkingmania3d.gems1", GooglePlay.Name},
                {"com.torralio.parkingmania3d.gems1", AppleAppStore.Name},
            });

            iapStoreBuilder.AddProduct("gems5", ProductType.Consumable, new IDs()
            {
                {"com.torralio.parkingmania3d.gems5", GooglePlay.Name},
                {"com.torralio.parkingmania3d.gems5", AppleAppStore.Name},
            });

            iapStoreBuilder.AddProduct("gems10", ProductType.Consumable, new IDs()
            {
                {"com.torralio.parkingmania3d.gems10", GooglePlay.Name},
                {"com.torralio.parkingmania3d.gems10", AppleAppStore.Name},
            });

            iapStoreBuilder.AddProduct("gems20", ProductType.Consumable, new IDs()
            {
                {"com.torralio.parkingmania3d.gems20", GooglePlay.Name},
                {"com.torralio.parkingmania3d.gems20", AppleAppStore.Name},
            });

            iapStoreBuilder.AddProduct("gems50", ProductType.Consumable, new IDs()
            {
                {"com.torralio.parkingmania3d.gems50", GooglePlay.Name},
                {"com.torralio.parkingmania3d.gems50", AppleAppStore.Name},
            });



            // Validate on this object checks receipts against the store key data and the app's
            // bundle identifier, and throws IAPSecurityException when a receipt fails.
            _validator = new CrossPlatformValidator(GooglePlayTangle.Data(), 
                AppleTangle.Data(), Application.bundleIdentifier);


            // Starts store setup with this object as listener and returns before the callbacks
            // arrive.
            UnityPurchasing.Initialize(this, iapStoreBuilder);
        }




        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;

            // Copies the product list once; every later lookup goes through this copy.
            Products = controller.products.all.ToList();

            // The store config is applied first, so Change runs on each IAP entry only after the
            // config is in place.
            PlayerManager.Instance.Player.GameStore.ApplyConfig(ConfigHelper.LastSuccessConfig);
            PlayerManager.Instance.Player.GameStore.IAPPurchases.ForEach(p => p.Change());
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Only logs. Products stays empty and controller stays null, so later InitiatePurchase
            // calls take the not-found path.
            TorralioLogger.ErrorFormat("IAP initialization failed: {0}", error);
        }

        /// <summary>
        /// Always returns Complete, which tells Unity IAP the transaction is finished and will not
        /// be delivered again, whether the item was granted, refused or unmatched.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            // Matches the purchase to the player's entries by either the generic id or the
            // store-specific id.
            var product = PlayerManager.Instance.Player.GameStore.IAPPurchases.FirstOrDefault(p => 
                e.purchasedProduct.definition.id.Equals(p.Id) || e.purchasedProduct.definition.storeSpecificId.Equals(p.Id)
                );
            if (product != null)
            {
                var result = PurchaseResult.Ok;
                // Receipt checks run only on these device platforms. Elsewhere result stays Ok and
                // the purchase is granted directly.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    try
                    {
                        // Starts as a failure, so only a receipt naming this exact product turns
                        // it into Ok. For example, buying gems5 while the receipts list only gems1
                        // leaves InvalidProductId, and the purchase fails.
                        result = PurchaseResult.InvalidProductId;
                        var receipts = _validator.Validate(e.purchasedProduct.receipt);

                        // For informational purposes, we list the receipt(s)
                        foreach (IPurchaseReceipt productReceipt in receipts)
                        {
                            // Receipts for other products are skipped, not treated as errors.
                            if (productReceipt.productID != e.purchasedProduct.definition.storeSpecificId)
                            {
                                continue;
                            }
                            result = PurchaseResult.Ok;
                            
                            TorralioLogger.Log(productReceipt.purchaseDate);
                            TorralioLogger.Log(productReceipt.transactionID);

                            GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                            if (null != google)
                            {
                                TorralioLogger.Log(google.purchaseState);
                            }

                            AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                            if (null != apple)
                            {
                                TorralioLogger.Log(apple.originalTransactionIdentifier);
                                TorralioLogger.Log(apple.cancellationDate);
                                TorralioLogger.Log(apple.quantity);
                            }
                        }
                    }
                    catch (IAPSecurityException ex)
                    {
                        // A receipt that fails validation is reported as InvalidReceipt, and the
                        // early return completes the transaction without granting anything.
                        TorralioLogger.Exception(ex);
                        result = PurchaseResult.InvalidReceipt;
                        product.FailPurchase(result);
                        return PurchaseProcessingResult.Complete;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure during validation is reported as Unknown, and the
                        // transaction is still completed.
                        TorralioLogger.Exception(ex);
                        result = PurchaseResult.Unknown;
                        product.FailPurchase(result);
                        return PurchaseProcessingResult.Complete;
                    }
                }

                // Exactly one of CompletePurchase or FailPurchase is called on the matched entry.
                if (result == PurchaseResult.Ok)
                {
                    TorralioLogger.Log("Purchase completed " + e.purchasedProduct.definition.id);
                    product.CompletePurchase(result);
                }
                else if (result == PurchaseResult.InvalidReceiptHash)
                {
                    TorralioLogger.Warn("Purchase completed, but invalid receipt hash was found " + e.purchasedProduct.definition.id);
                    product.FailPurchase(result);
                }
                else
                {
                    TorralioLogger.ErrorFormat("Purchase not completed {1}, with reason: {0}", 
                        result, e.purchasedProduct.definition.id);
                    product.FailPurchase(result);
                }
                
            }
            else
            {
                // No entry matches, so no entry is notified, yet the transaction is still
                // completed below.
                TorralioLogger.Error("Purchase not completed, unknown product id " + e.purchasedProduct.definition.id);
            }

            return PurchaseProcessingResult.Complete;
        }

        public void Test()
        {
            string guid = "B18CD53B-FE19-4183-9783-8C6B635BAE05";
            byte[] opaque = StringToByteArray("56-36-F5-A1-6F-D1-A4-9B-B3-BE-40-14-D1-10-25-BF");
            string bundleId = "com.torralio.parkingmania3d";

            byte[] computedHash = ComputeHash(guid, opaque, bundleId);

            TorralioLogger.Log("Computed  hash: " + BitConverter.ToString(computedHash));

            computedHash = ComputeHash2(guid, opaque, bundleId);

            TorralioLogger.Log("Computed  hash: " + BitConverter.ToString(computedHash));

            computedHash = ComputeHash3(guid, opaque, bundleId);

            TorralioLogger.Log("Computed  hash: " + BitConverter.ToString(computedHash));

            computedHash = ComputeHash4(guid, opaque, bundleId);

            TorralioLogger.Log("Computed  hash: " + BitConverter.ToString(computedHash));
        }

        public byte[] ComputeHash3(string guid, byte[] opaque, string bundleId)
        {
            byte[] bundleIdBytes = Encoding.UTF8.GetBytes(bundleId); 
            byte[] bundleIdBytes2 = Encoding.UTF8.GetBytes(bundleId); 
            byte[] computedHash = new byte[20];

            using (SHA1Managed sha = new SHA1Managed())
            {
                sha.TransformBlock(bundleIdBytes, 0, bundleIdBytes.Length, null, 0);
                sha.TransformBlock(opaque, 0, opaque.Length, null, 0);
                sha.TransformBlock(bundleIdBytes2, 0, bundleIdBytes2.Length, null, 0);
                sha.TransformFinalBlock(computedHash, 0, 0);

                computedHash = sha.Hash;
            }

            return computedHash;
        }

        /// <summary>
        /// Computes SHA-1 over the GUID bytes in Guid.ToByteArray order, then opaque, then the
        /// UTF-8 bundle id. The 20-byte array allocated here is replaced by sha.Hash.
        /// </summary>
        public byte[] ComputeHash(string guid, byte[] opaque, string bundleId)
        {
            byte[] receiptGuidBytes = new Guid(guid).ToByteArray();
            byte[] bundleIdBytes = Encoding.UTF8.GetBytes(bundleId); 
            byte[] computedHash = new byte[20];

            using (SHA1Managed sha = new SHA1Managed())
            {
                sha.TransformBlock(receiptGuidBytes, 0, receiptGuidBytes.Length, null, 0);
                sha.TransformBlock(opaque, 0, opaque.Length, null, 0);
                sha.TransformBlock(bundleIdBytes, 0, bundleIdBytes.Length, null, 0);
                // The zero-length final block closes the digest so sha.Hash can be read; reading
                // Hash before finalizing throws.
                sha.TransformFinalBlock(computedHash, 0, 0);

                computedHash = sha.Hash;
            }

            return computedHash;
        }

        /// <summary>
        /// Gives the same digest as ComputeHash by joining the three byte arrays and hashing them
        /// in one call.
        /// </summary>
        public byte[] ComputeHash4(string guid, byte[] opaque, string bundleId)
        {
            byte[] receiptGuidBytes = new Guid(guid).ToByteArray();
            byte[] bundleIdBytes = Encoding.UTF8.GetBytes(bundleId);

            using (SHA1Managed sha = new SHA1Managed())
            {
                var array = receiptGuidBytes
                    .Concat(opaque)
                    .Concat(bundleIdBytes)
                    .ToArray();
                return sha.ComputeHash(array);
            }
        }

        /// <summary>
        /// Same input order as ComputeHash, but the bundle id bytes go in as the final block
        /// instead of an empty one, which gives the same digest.
        /// </summary>
        public byte[] ComputeHash2(string guid, byte[] opaque, string bundleId)
        {
            byte[] receiptGuidBytes = new Guid(guid).ToByteArray();
            byte[] bundleIdBytes = Encoding.UTF8.GetBytes(bundleId); 
            byte[] computedHash = new byte[20];

            using (SHA1Managed sha = new SHA1Managed())
            {
                sha.TransformBlock(receiptGuidBytes, 0, receiptGuidBytes.Length, null, 0);
                sha.TransformBlock(opaque, 0, opaque.Length, null, 0);
                sha.TransformFinalBlock(bundleIdBytes, 0, bundleIdBytes.Length);

                computedHash = sha.Hash;
            }

            return computedHash;
        }


        /// <summary>
        /// Hashes the same concatenation as ComputeHash4 in a single ComputeHash call.
        /// </summary>
        public byte[] ComputeHash5(string guid, byte[] opaque, string bundleId)
        {
            byte[] receiptGuidBytes = new Guid(guid).ToByteArray();
            byte[] bundleIdBytes = Encoding.UTF8.GetBytes(bundleId);

            var array = receiptGuidBytes
                .Concat(opaque)
                .Concat(bundleIdBytes)
                .ToArray();

            SHA1Managed sha = new SHA1Managed();

            return sha.ComputeHash(array, 0, array.Length).ToArray();
        }

        /// <summary>
        /// Parses dash-separated hex pairs in the form BitConverter.ToString writes. For example,
        /// "0A-FF" gives {10, 255}, and a pair that is not valid hex makes Convert.ToByte throw.
        /// </summary>
        public byte[] StringToByteArray(string s)
        {
            var res = s.Split('-').Select(t => Convert.ToByte(t, 16)).ToArray();

            return res;
        }

        /// <summary>
        /// Maps Unity's failure reason to the same-named PurchaseResult and reports it to the
        /// matching entry. The error is logged even when no entry matches.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason purchaseFailureReason)
        {
            var iapProduct = PlayerManager.Instance.Player.GameStore.IAPPurchases.FirstOrDefault(p =>
                product.definition.id.Equals(p.Id) || product.definition.storeSpecificId.Equals(p.Id)
            );
            if (iapProduct != null)
            {
                PurchaseResult result;
                switch (purchaseFailureReason)
                {
                    case PurchaseFailureReason.PurchasingUnavailable:
                        result = PurchaseResult.PurchasingUnavailable;
                        break;
                    case PurchaseFailureReason.ExistingPurchasePending:
                        result = PurchaseResult.ExistingPurchasePending;
                        break;
                    case PurchaseFailureReason.ProductUnavailable:
                        result = PurchaseResult.ProductUnavailable;
                        break;
                    case PurchaseFailureReason.SignatureInvalid:
                        result = PurchaseResult.SignatureInvalid;
                        break;
                    case PurchaseFailureReason.UserCancelled:
                        result = PurchaseResult.UserCancelled;
                        break;
                    case PurchaseFailureReason.PaymentDeclined:
                        result = PurchaseResult.PaymentDeclined;
                        break;
                    case PurchaseFailureReason.Unknown:
                        result = PurchaseResult.Unknown;
                        break;
                    // Any reason value not listed above becomes Unknown.
                    default:
                        result = PurchaseResult.Unknown;
                        break;
                }
                iapProduct.FailPurchase(result);
            }

            TorralioLogger.ErrorFormat("OnPurchaseFailed id: {0}, transaction: {1}, reason: {2}", 
                product.definition.id, product.transactionID, purchaseFailureReason);
        }

        /// <summary>
        /// Matches either the generic or the store-specific id. Returns null when nothing matches
        /// or before initialization, and a null productId throws on the Equals call.
        /// </summary>
        public Product GetProductById(string productId)
        {
            return Products.FirstOrDefault(p => productId.Equals(p.definition.id) ||
                                                productId.Equals(p.definition.storeSpecificId));
        }

        /// <summary>
        /// Starts a purchase, or reports failure at once when the store has no such product.
        /// </summary>
        public void InitiatePurchase(string productId)
        {
            var product = GetProductById(productId);
            if (product == null)
            {
                // Unlike the store callbacks, this fallback matches the player's entry by Id only.
                var playerProduct =
                    PlayerManager.Instance.Player.GameStore.IAPPurchases.FirstOrDefault(
                        p => string.Equals(p.Id, productId));
                if (playerProduct != null)
                {
                    // The entry is told the purchase failed with InvalidProductId, and the store
                    // is never contacted.
                    playerProduct.FailPurchase(PurchaseResult.InvalidProductId);
                }
                else
                {
                    // When there is no entry either, the player sees a localized warning through
                    // the game event system instead.
                    var warningText = Localization.Instance.GetLangText(WarningTextKey);
                    GameEventSystem.Instance.AddEvent(new WarningMessageEvent(warningText));
                }
            }
            else
            {
                // The result comes back later through ProcessPurchase or OnPurchaseFailed.
                controller.InitiatePurchase(GetProductById(productId));
            }
        }

    }
}
