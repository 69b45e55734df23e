/// <summary>
/// The store's receipt of a purchase, as JSON: the store, its transaction id and the store's
/// payload (PayloadAndroid on Google Play).
/// </summary>
public class Receipt
{
    public string Store;
    public string TransactionID;
    public string Payload;
}
