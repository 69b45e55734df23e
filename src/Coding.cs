using System.Text;

/// <summary>
/// Base-64 digits for the replay text: 0-9, a-z, A-Z, '-' and '_'. None of them is one of the
/// separators or transport substitutes BattlePlayer reads, so three digits hold a timestamp of up
/// to 262143 ticks (about 873 s at 300 ticks a second).
/// </summary>
public static class Coding
{
    public const string Digits = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ-_";
    public const int Base = 64;

    /// <summary>
    /// Reads a run of digits as a non-negative number. An empty text is 0; a character that is not
    /// a digit throws.
    /// </summary>
    public static int To10Coding(string text)
    {
        int value = 0;
        for (int i = 0; i < text.Length; i++)
        {
            int digit = Digits.IndexOf(text[i]);
            if (digit < 0)
            {
                throw new System.FormatException("Not a coding digit: '" + text[i] + "'");
            }
            value = value * Base + digit;
        }
        return value;
    }

    /// <summary>
    /// Writes a non-negative number in as few digits as it needs (at least one).
    /// </summary>
    public static string To64Coding(int value)
    {
        if (value < 0)
        {
            value = 0;
        }
        if (value == 0)
        {
            return "0";
        }
        StringBuilder builder = new StringBuilder();
        while (value > 0)
        {
            builder.Insert(0, Digits[value % Base]);
            value /= Base;
        }
        return builder.ToString();
    }

    /// <summary>
    /// Writes a number in exactly width digits, clamped to the largest value that width holds.
    /// </summary>
    public static string To64Coding(int value, int width)
    {
        int max = 1;
        for (int i = 0; i < width; i++)
        {
            max *= Base;
        }
        if (value >= max)
        {
            value = max - 1;
        }
        string text = To64Coding(value);
        return text.PadLeft(width, '0');
    }
}
