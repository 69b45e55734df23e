/// <summary>
/// Two integers carried together, such as a product id and a count.
/// </summary>
public class IntPair
{
    public int first;
    public int second;

    public IntPair()
    {
    }

    public IntPair(int first, int second)
    {
        this.first = first;
        this.second = second;
    }
}
