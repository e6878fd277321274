// Stand-in for Unity IAP (UnityEngine.Purchasing, codeless IAP): Product, PurchaseFailureReason, the product
// catalog (Resources "IAPProductCatalog", Unity's catalog JSON) and IAPButton with its IAPButtonStoreManager.
// No store: a purchase fails with PurchasingUnavailable unless a test sets IAPButtonStoreManager.PayForTests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PayoutType
    {
        Other,
        Currency,
        Item,
        Resource
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public class PayoutDefinition
    {
        public PayoutType type { get; private set; }
        public string subtype { get; private set; }
        public double quantity { get; private set; }
        public string data { get; private set; }

        public PayoutDefinition(PayoutType type, string subtype, double quantity, string data)
        {
            this.type = type;
            this.subtype = subtype;
            this.quantity = quantity;
            this.data = data;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public PayoutDefinition payout { get; private set; }

        public ProductDefinition(string id, ProductType type, PayoutDefinition payout)
        {
            this.id = id;
            this.storeSpecificId = id;
            this.type = type;
            this.payout = payout;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }

        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            this.localizedPriceString = priceString;
            this.localizedTitle = title;
            this.localizedDescription = description;
            this.isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }

        public Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        {
            this.definition = definition;
            this.metadata = metadata;
            this.availableToPurchase = availableToPurchase;
        }
    }

    // One product of the project's IAP catalog (Assets/Resources/IAPProductCatalog.json in a Unity project).
    public class ProductCatalogItem
    {
        public string id;
        public ProductType type;
        public string title;
        public string description;
        public decimal price;
        public PayoutDefinition payout;
    }

    public class ProductCatalog
    {
        private readonly List<ProductCatalogItem> products = new List<ProductCatalogItem>();

        public ICollection<ProductCatalogItem> allProducts
        {
            get { return products; }
        }

        // Reads the TextAsset "IAPProductCatalog" from Resources in Unity's catalog format:
        // {"products":[{"id":..,"type":0,"defaultDescription":{"Title":..,"Description":..},
        //   "googlePrice":{"num":0.99},"payouts":[{"t":1,"st":"","q":1000,"d":""}]}]}
        public static ProductCatalog LoadDefaultCatalog()
        {
            ProductCatalog catalog = new ProductCatalog();
            TextAsset asset = Resources.Load("IAPProductCatalog") as TextAsset;
            if (asset == null)
            {
                return catalog;
            }
            using (JsonDocument document = JsonDocument.Parse(asset.text))
            {
                JsonElement list;
                if (!document.RootElement.TryGetProperty("products", out list))
                {
                    return catalog;
                }
                foreach (JsonElement product in list.EnumerateArray())
                {
                    ProductCatalogItem item = new ProductCatalogItem();
                    item.id = product.GetProperty("id").GetString();
                    item.type = (ProductType)Number(product, "type");
                    JsonElement description;
                    if (product.TryGetProperty("defaultDescription", out description))
                    {
                        item.title = Text(description, "Title");
                        item.description = Text(description, "Description");
                    }
                    JsonElement price;
                    if (product.TryGetProperty("googlePrice", out price))
                    {
                        item.price = (decimal)Number(price, "num");
                    }
                    JsonElement payouts;
                    // Only the first payout of a product is kept here, while Unity's catalog item
                    // keeps its whole list of payouts.
                    if (product.TryGetProperty("payouts", out payouts) && payouts.GetArrayLength() > 0)
                    {
                        JsonElement payout = payouts[0];
                        item.payout = new PayoutDefinition((PayoutType)Number(payout, "t"), Text(payout, "st"), Number(payout, "q"), Text(payout, "d"));
                    }
                    catalog.products.Add(item);
                }
            }
            return catalog;
        }

        private static double Number(JsonElement element, string name)
        {
            JsonElement value;
            return element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.Number ? value.GetDouble() : 0;
        }

        private static string Text(JsonElement element, string name)
        {
            JsonElement value;
            return element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : "";
        }
    }

    [RequireComponent(typeof(UnityEngine.UI.Button))]
    public class IAPButton : MonoBehaviour
    {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product>
        {
        }

        [Serializable]
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason>
        {
        }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button>();
            if (button != null)
            {
                button.onClick.AddListener(PurchaseProduct);
            }
            if (string.IsNullOrEmpty(productId))
            {
                Debug.LogError("IAPButton productId is empty");
            }
            else if (!IAPButtonStoreManager.Instance.HasProductInCatalog(productId))
            {
                Debug.LogWarning("The product catalog has no product with the ID \"" + productId + "\"");
            }
        }

        void OnEnable()
        {
            IAPButtonStoreManager.Instance.AddButton(this);
        }

        void OnDisable()
        {
            IAPButtonStoreManager.Instance.RemoveButton(this);
        }

        // The button's click: asks the store for this button's product.
        public void PurchaseProduct()
        {
            IAPButtonStoreManager.Instance.InitiatePurchase(productId);
        }

        public void ProcessPurchase(Product product)
        {
            onPurchaseComplete.Invoke(product);
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            onPurchaseFailed.Invoke(product, reason);
        }

        public class IAPButtonStoreManager
        {
            private static IAPButtonStoreManager instance = new IAPButtonStoreManager();

            // Set only by a test: the store takes the payment. Otherwise every purchase fails (unpaid).
            public static bool PayForTests { get; set; }

            private readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
            private readonly List<IAPButton> activeButtons = new List<IAPButton>();
            private int transactionCount;

            private IAPButtonStoreManager()
            {
                foreach (ProductCatalogItem item in ProductCatalog.LoadDefaultCatalog().allProducts)
                {
                    // Every catalog product gets a US-dollar price string formatted from its
                    // catalog price and is marked available, while in Unity the metadata and
                    // availability come from the store after it initializes.
                    string price = item.price.ToString("C", CultureInfo.GetCultureInfo("en-US"));
                    ProductMetadata metadata = new ProductMetadata(price, item.title, item.description, "USD", item.price);
                    products[item.id] = new Product(new ProductDefinition(item.id, item.type, item.payout), metadata, true);
                }
            }

            public static IAPButtonStoreManager Instance
            {
                get { return instance; }
            }

            public bool HasProductInCatalog(string productID)
            {
                return products.ContainsKey(productID);
            }

            public Product GetProduct(string productID)
            {
                Product product;
                return products.TryGetValue(productID, out product) ? product : null;
            }

            public void AddButton(IAPButton button)
            {
                activeButtons.Add(button);
            }

            public void RemoveButton(IAPButton button)
            {
                activeButtons.Remove(button);
            }

            public void InitiatePurchase(string productID)
            {
                Product product = GetProduct(productID);
                if (product == null)
                {
                    Debug.Log("Purchase failed: unknown product " + productID);
                    OnPurchaseFailed(new Product(new ProductDefinition(productID, ProductType.Consumable, null), null, false), PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                if (!PayForTests)
                {
                    OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                    return;
                }
                transactionCount++;
                product.transactionID = "local." + transactionCount;
                product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + productID + "\"}";
                // Completion reaches each matching active button synchronously inside this call,
                // while in Unity a purchase is reported later through the store's callback.
                foreach (IAPButton button in activeButtons.ToArray())
                {
                    if (button != null && button.productId == productID)
                    {
                        button.ProcessPurchase(product);
                    }
                }
            }

            private void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
            {
                Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
                foreach (IAPButton button in activeButtons.ToArray())
                {
                    if (button != null && button.productId == product.definition.id)
                    {
                        button.OnPurchaseFailed(product, reason);
                    }
                }
            }
        }
    }
}
