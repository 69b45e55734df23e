/// <summary>
/// The Google Play part of a receipt: the purchase data as JSON and its signature.
/// </summary>
public class PayloadAndroid
{
    public string json;
    public string signature;
}
