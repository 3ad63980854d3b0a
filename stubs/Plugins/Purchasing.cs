// Stands in for the engine's in-app purchasing API (UnityEngine.Purchasing), the billing service: a small product list; a purchase is declined unless a test paid for it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

	public enum InitializationFailureReason { NoProductsAvailable }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return s_instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> m_productIds = new List<string>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!m_productIds.Contains(id))
				m_productIds.Add(id);
			return this;
		}
	}

	public class ProductDefinition
	{
		internal ProductDefinition(string id) { this.id = id; }

		public string id { get; private set; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }

		public string localizedPriceString { get; private set; }
	}

	public class Product
	{
		internal Product(string id, string price)
		{
			definition = new ProductDefinition(id);
			metadata = new ProductMetadata(price);
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		readonly Product[] m_all;

		internal ProductCollection(Product[] products) { m_all = products; }

		public Product WithID(string id) { return m_all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

		public Product purchasedProduct { get; private set; }
	}

	public static class UnityPurchasing
	{
		/// Products that the store's own list lacks are left out; with none left the store fails to start.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Products are matched against the fixed StoreStandIn list and the listener is called
			// before Initialize returns; the real store loads them asynchronously.
			Product[] products = builder.m_productIds.Where(StoreStandIn.s_prices.ContainsKey)
				.Select(id => new Product(id, StoreStandIn.s_prices[id])).ToArray();
			if (products.Length == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			StoreController store = new StoreController(listener, new ProductCollection(products));
			listener.OnInitialized(store, store);
		}

		class StoreController : IStoreController, IExtensionProvider
		{
			readonly IStoreListener m_listener;

			internal StoreController(IStoreListener listener, ProductCollection products)
			{
				m_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId);
				if (product == null)
					m_listener.OnPurchaseFailed(new Product(productId, ""), PurchaseFailureReason.ProductUnavailable);
				else if (!Interlocked.Exchange(ref StoreStandIn.s_payNext, false))
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				else
				{
					product.receipt = StoreStandIn.Receipt(productId);
					// The result ProcessPurchase returns is ignored; Unity's store keeps a
					// purchase that is not Complete pending and delivers it again.
					m_listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
			}
		}
	}

	/// Stand-in only: the store's product list, and the test's switch that pays for the next purchase.
	public static class StoreStandIn
	{
		internal static readonly Dictionary<string, string> s_prices = new Dictionary<string, string>
		{
			{ "pack.starter", "$4.99" },
			{ "deal.cat.common", "$0.99" },
			{ "deal.cat.epic", "$1.99" },
			{ "deal.cat.legendary", "$2.99" },
		};
		static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		internal static bool s_payNext;

		public static void PayNextPurchase() { s_payNext = true; }

		/// A receipt in the UnityPurchaseReceipt shape; the payload carries the Google Play purchase data (unsigned).
		internal static string Receipt(string productId)
		{
			string transactionId = Guid.NewGuid().ToString();
			string purchase = JsonSerializer.Serialize(new
			{
				orderId = transactionId,
				packageName = Application.identifier,
				productId = productId,
				purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
				purchaseState = 0,
				purchaseToken = Guid.NewGuid().ToString("N"),
			}, s_json);
			string payload = JsonSerializer.Serialize(new { json = purchase, signature = "" }, s_json);
			return JsonSerializer.Serialize(new { Store = "GooglePlay", TransactionID = transactionId, Payload = payload }, s_json);
		}
	}
}
