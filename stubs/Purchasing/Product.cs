// Stand-in for the store SDK's product: its definition, its shop metadata and the receipt of its last purchase.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public Product(string id, ProductType type, string title, decimal price, string currency)
        {
            definition = new ProductDefinition(id, type);
            metadata = new ProductMetadata(price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + currency,
                title, string.Empty, currency, price);
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        /// <summary>
        /// The receipt of the purchase in progress, null while the product has not been bought.
        /// </summary>
        public string receipt { get; set; }

        public string transactionID { get; set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }
}
