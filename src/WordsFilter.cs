using System;
using System.Collections.Generic;

/// <summary>
/// Checks player text (names, chat) against the words that may not be used.
/// </summary>
public class WordsFilter
{
    private static readonly List<string> msWords = new List<string>
    {
        "admin", "administrator", "gamemaster", "system", "official", "fuck", "shit", "bitch",
    };

    /// <summary>
    /// The words that may not be used, lower case; more can be added.
    /// </summary>
    public static List<string> Words
    {
        get { return msWords; }
    }

    /// <summary>
    /// True when the text holds none of the words. With wholeWord false a word counts anywhere in
    /// the text (names); with true only where it stands alone between non-letters.
    /// </summary>
    public static bool CheckWords(string text, bool wholeWord)
    {
        if (string.IsNullOrEmpty(text))
        {
            return true;
        }
        string lower = text.ToLowerInvariant();
        foreach (string word in msWords)
        {
            int index = lower.IndexOf(word, StringComparison.Ordinal);
            while (index >= 0)
            {
                if (!wholeWord)
                {
                    return false;
                }
                bool startFree = index == 0 || !char.IsLetterOrDigit(lower[index - 1]);
                int end = index + word.Length;
                bool endFree = end >= lower.Length || !char.IsLetterOrDigit(lower[end]);
                if (startFree && endFree)
                {
                    return false;
                }
                index = lower.IndexOf(word, index + 1, StringComparison.Ordinal);
            }
        }
        return true;
    }
}
