// Stand-in for SimpleJSON, handing on to System.Text.Json.
namespace SimpleJSON
{
    public class JSON
    {
    }
}
