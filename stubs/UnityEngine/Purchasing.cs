// stand-in of Unity IAP (UnityEngine.Purchasing) over a billing store (not rebuilt): the store's price list; every purchase is declined unless a test's own call sets it paid
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum InitializationFailureReason { NoProductsAvailable }
	public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }
	public enum PurchaseProcessingResult { Complete }

	public class ProductDefinition { public string id; public ProductType type; }
	public class ProductMetadata { public string localizedPriceString; }
	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}
	public class ProductCollection
	{
		public Product[] all;
		public Product WithID(string id)
		{
			foreach (Product p in all)
				if (p.definition.id == id)
					return p;
			return null;
		}
	}
	public class PurchaseEventArgs { public Product purchasedProduct; }

	public interface IExtensionProvider { }
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IPurchasingModule { }
	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = new List<Product>();
			foreach (ProductDefinition d in builder.products) {
				string price;
				bool sold = StandInStore.prices.TryGetValue(d.id, out price);
				products.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPriceString = sold ? price : "" }, availableToPurchase = sold });
			}
			StandInStore store = new StandInStore { listener = listener, collection = new ProductCollection { all = products.ToArray() } };
			// Initialization finishes inside this call in this stub, with null extensions; real
			// Unity IAP reports it later, asynchronously.
			if (products.Exists(p => p.availableToPurchase))
				listener.OnInitialized(store, null);
			else
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
		}
	}

	// the billing store: what it sells at what price
	public class StandInStore : IStoreController
	{
		public static Dictionary<string, string> prices = new Dictionary<string, string> {
			{ "gold_50", "$0.99" }, { "gold_300", "$4.99" }, { "funds_50000", "$0.99" }, { "funds_300000", "$4.99" }, { "pack", "$2.99" } };
		// only a test's own call sets this
		public static bool paid;
		internal IStoreListener listener;
		internal ProductCollection collection;
		public ProductCollection products { get { return collection; } }
		public void InitiatePurchase(Product product)
		{
			// The listener is called back during InitiatePurchase and the ProcessPurchase result
			// is ignored here; real Unity IAP answers later, after the store replies.
			if (paid && product.availableToPurchase)
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			else
				listener.OnPurchaseFailed(product, product.availableToPurchase ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable);
		}
	}
}
