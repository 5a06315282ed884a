// Stand-in for the Unity engine (part Purchasing): an app store that answers unpaid (every purchase fails) unless a test says otherwise.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductType type { get; }
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
		{ localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice; }
		public string localizedPriceString { get; }
		public string localizedTitle { get; }
		public string localizedDescription { get; }
		public string isoCurrencyCode { get; }
		public decimal localizedPrice { get; }
	}

	public class Product
	{
		public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// Every product reports itself purchasable, whereas Unity takes this from the store.
		/// </summary>
		public bool availableToPurchase => true;
		public bool hasReceipt => receipt != null;
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		readonly List<Product> products;
		internal ProductCollection(List<Product> products) { this.products = products; }
		public Product[] all => products.ToArray();
		public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
		public Product WithStoreSpecificID(string id) => products.FirstOrDefault(p => p.definition.storeSpecificId == id);
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
		public Product purchasedProduct { get; }
	}

	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IStoreExtension { }
	public interface IPurchasingModule { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) { definitions.Add(new ProductDefinition(id, type)); return this; }
		/// <summary>
		/// The store-id map is ignored, so storeSpecificId always equals id, unlike Unity, which
		/// maps ids per store.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, object storeIDs) => AddProduct(id, type);
		public HashSet<ProductDefinition> products => new HashSet<ProductDefinition>(definitions);
	}

	public static class UnityPurchasing
	{
		// Only a test may approve purchases (return true for a product id); by default the store answers unpaid.
		public static Func<string, bool> ApprovePurchase { get; set; }
		public static string CurrencyCode { get; set; } = "USD";

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Metadata has an empty price string, a price of 0 and the id as title, where Unity
			// fills these from the store.
			var products = builder.definitions.Select(d => new Product(d, new ProductMetadata("", d.id, "", CurrencyCode, 0m))).ToList();
			listener.OnInitialized(new Controller(listener, new ProductCollection(products)), new Extensions());
		}
		public static void ClearTransactionLog() { }

		/// <summary>
		/// Every extension comes back as default (null), unlike Unity, which hands out the store's
		/// extension objects.
		/// </summary>
		sealed class Extensions : IExtensionProvider { public T GetExtension<T>() where T : IStoreExtension => default; }

		sealed class Controller : IStoreController
		{
			readonly IStoreListener listener;
			int transactions;
			public Controller(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
			public ProductCollection products { get; }
			public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));
			public void InitiatePurchase(Product product)
			{
				if (product == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
				if (ApprovePurchase == null || !ApprovePurchase(product.definition.id)) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				product.transactionID = "T" + ++transactions;
				product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			/// <summary>
			/// Confirming does nothing here, where Unity finishes the pending transaction.
			/// </summary>
			public void ConfirmPendingPurchase(Product product) { }
		}
	}
}
