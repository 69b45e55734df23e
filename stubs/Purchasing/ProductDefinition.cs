// Stand-in for the store SDK's product definition: the store id and the kind of product.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }
}
