// Stand-in for the Unity engine (UnityEngine.Purchasing): what a purchasing module and its store implement.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
		void Configure(ConfigurationBuilder builder);
	}

	public interface IStoreConfiguration { }

	public interface IStoreExtension { }

	public interface IStore
	{
		void Initialize(IStoreCallback callback);
		void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products);
		void Purchase(ProductDefinition product, string developerPayload);
		void FinishTransaction(ProductDefinition product, string transactionId);
	}

	/// <summary>
	/// This stub's callback has only these two members. Unity IAP's IStoreCallback also reports
	/// setup and purchase failures.
	/// </summary>
	public interface IStoreCallback
	{
		void OnProductsRetrieved(List<ProductDescription> products);
		void OnPurchaseSucceeded(string storeSpecificId, string receipt, string transactionIdentifier);
	}

	public class ProductDescription
	{
		public ProductDescription(string id, ProductMetadata metadata)
		{
			storeSpecificId = id;
			this.metadata = metadata;
		}

		public string storeSpecificId { get; private set; }
		public ProductMetadata metadata { get; private set; }
	}

	// A module binds its stores, extensions and configurations into the builder it configures.
	public abstract class AbstractPurchasingModule : IPurchasingModule
	{
		internal ConfigurationBuilder Builder { get; private set; }

		void IPurchasingModule.Configure(ConfigurationBuilder builder)
		{
			Builder = builder;
			Configure();
		}

		public abstract void Configure();

		protected void RegisterStore(string name, IStore a) { Builder.Stores[name] = a; }

		protected void BindExtension<T>(T instance) where T : IStoreExtension { Builder.Extensions[typeof(T)] = instance; }

		protected void BindConfiguration<T>(T instance) where T : IStoreConfiguration { Builder.Configurations[typeof(T)] = instance; }
	}
}
