// Stand-in for the store SDK's product collection: the products a store knows, by store id.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly Product[] mProducts;

        public ProductCollection(Product[] products)
        {
            mProducts = products ?? new Product[0];
        }

        public Product[] all
        {
            get { return mProducts; }
        }

        /// <summary>
        /// The product with this store id, or null when the store does not sell it.
        /// </summary>
        public Product WithID(string id)
        {
            foreach (Product product in mProducts)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }
    }
}
