// Stand-in for the Unity engine (UnityEngine.Purchasing): a billing stand-in. Initialising offers the builder's products; every purchase is declined unpaid.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider { }

	public interface IAppleConfiguration : IStoreConfiguration
	{
		string appReceipt { get; }
		bool canMakePayments { get; }
	}

	public interface IAppleExtensions : IStoreExtension { }

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
		internal readonly Dictionary<string, IStore> Stores = new Dictionary<string, IStore>();
		internal readonly Dictionary<Type, IStoreExtension> Extensions = new Dictionary<Type, IStoreExtension>();
		internal readonly Dictionary<Type, IStoreConfiguration> Configurations = new Dictionary<Type, IStoreConfiguration>();
		// The store whose product ids apply; the standard module picks the platform's.
		internal string StoreName = FakeStore.Name;

		private ConfigurationBuilder() { }

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			ConfigurationBuilder builder = new ConfigurationBuilder();
			first.Configure(builder);
			foreach (IPurchasingModule module in rest)
				module.Configure(builder);
			return builder;
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			Products.Add(new ProductDefinition(id, storeIDs == null ? id : storeIDs.IdFor(StoreName, id), type));
			return this;
		}
	}

	public class StandardPurchasingModule : AbstractPurchasingModule
	{
		private StandardPurchasingModule() { }

		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }

		public override void Configure()
		{
			RuntimePlatform platform = Application.platform;
			Builder.StoreName = platform == RuntimePlatform.Android ? GooglePlay.Name
				: platform == RuntimePlatform.IPhonePlayer ? AppleAppStore.Name
				: FakeStore.Name;
		}
	}

	// The store that answers in place of the platform's. Like the engine's fake store it prices each
	// product at $0.01, and it takes no payment: each purchase fails with PaymentDeclined, unless a
	// test has called SetNextPurchasePaid.
	public static class FakeStore
	{
		public const string Name = "fake";

		private static bool _nextPurchasePaid;

		// For tests only: the next purchase (just that one) is paid and handed to ProcessPurchase.
		public static void SetNextPurchasePaid() { _nextPurchasePaid = true; }

		internal static bool TakeNextPurchasePaid()
		{
			bool paid = _nextPurchasePaid;
			_nextPurchasePaid = false;
			return paid;
		}
	}

	public abstract class UnityPurchasing
	{
		// Stores the modules registered are kept in the builder but not driven: FakeStore answers.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = builder.Products.ConvertAll(d => new Product(d, new ProductMetadata("$0.01", "Fake title for " + d.id, "Fake description", "USD", 0.01m)));
			StoreController controller = new StoreController(listener, new ProductCollection(products.ToArray()));
			listener.OnInitialized(controller, controller);
		}

		private class StoreController : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener _listener;

			public StoreController(IStoreListener listener, ProductCollection products)
			{
				_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(Product product)
			{
				if (!FakeStore.TakeNextPurchasePaid())
				{
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.transactionID = Guid.NewGuid().ToString();
				product.receipt = "{\"Store\":\"" + FakeStore.Name + "\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
				_listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}
