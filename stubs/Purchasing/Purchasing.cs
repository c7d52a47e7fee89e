// Stands in for Unity IAP (UnityEngine.Purchasing): a store that knows the products the game adds and answers
// every purchase unpaid (OnPurchaseFailed). Only a test may set StandardPurchasingModule.TestPaysNextPurchase,
// which makes the next purchase pay: ProcessPurchase gets the product with a Google Play style receipt.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public interface IPurchasingModule { }
	public interface IExtensionProvider { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static bool TestPaysNextPurchase { get; set; }
		static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return s_instance; }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string store in stores) m_ids[store] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ids.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public readonly string id;
		public readonly ProductType type;
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class ProductMetadata
	{
		public readonly string localizedPriceString;
		public ProductMetadata(string price) { localizedPriceString = price; }
	}

	public class Product
	{
		public readonly ProductDefinition definition;
		// Unity's own test store gives every product this price.
		public readonly ProductMetadata metadata = new ProductMetadata("$0.01");
		public bool availableToPurchase { get { return true; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		readonly List<Product> m_products;
		internal ProductCollection(List<Product> products) { m_products = products; }
		public Product[] all { get { return m_products.ToArray(); } }
		public Product WithID(string id) { return m_products.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public readonly Product purchasedProduct;
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store IDs are ignored and each product keeps the game's own id; Unity IAP maps
			// that id to the store-specific IDs given.
			products.Add(new Product(new ProductDefinition(id, type)));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Calls OnInitialized at once, before Initialize returns; Unity IAP initializes
			// asynchronously and may answer with OnInitializeFailed, which this stub never calls.
			listener.OnInitialized(new StoreController(listener, builder.products), new ExtensionProvider());
		}

		class ExtensionProvider : IExtensionProvider { }

		class StoreController : IStoreController
		{
			readonly IStoreListener m_listener;
			readonly List<Product> m_pending = new List<Product>();
			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener listener, List<Product> list)
			{
				m_listener = listener;
				products = new ProductCollection(list);
			}

			public void InitiatePurchase(Product product)
			{
				if (m_pending.Contains(product)) { m_listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending); return; }
				if (!StandardPurchasingModule.TestPaysNextPurchase) { m_listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled); return; }

				StandardPurchasingModule.TestPaysNextPurchase = false;
				string token = Guid.NewGuid().ToString("N");
				string json = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object> {
					{ "orderId", "GPA." + token.Substring(0, 16) }, { "packageName", Application.identifier }, { "productId", product.definition.id },
					{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 }, { "purchaseToken", token } });
				// The signature is left empty, where a Google Play receipt carries the store's
				// signature of the json.
				string payload = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string> { { "json", json }, { "signature", "" } });
				product.transactionID = token;
				product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string> {
					{ "Store", "GooglePlay" }, { "TransactionID", token }, { "Payload", payload } });
				// ProcessPurchase runs synchronously inside InitiatePurchase; in Unity IAP it
				// comes later, after the store's purchase flow.
				if (m_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending) m_pending.Add(product);
			}

			public void ConfirmPendingPurchase(Product product) { m_pending.Remove(product); }
		}
	}
}
