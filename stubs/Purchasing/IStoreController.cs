// Stand-in for the store SDK's controller: what an initialised store offers.
namespace UnityEngine.Purchasing
{
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product, string payload);

        void ConfirmPendingPurchase(Product product);
    }
}
