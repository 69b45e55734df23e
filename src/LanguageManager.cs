/*
 * Reads Application.systemLanguage on every call, so nothing is cached, and maps it through a
 * fixed switch to one of the game's languages.
 */
using UnityEngine;

/// <summary>
/// The game language that follows the device: what LanguageType.Auto stands for.
/// </summary>
public static class LanguageManager
{
    /// <summary>
    /// The device language as a game language; a language the game lacks gives English.
    /// </summary>
    public static LanguageType GetDefaultLanguage()
    {
        switch (Application.systemLanguage)
        {
            // Plain Chinese, as some devices report it, is treated as Simplified; only Traditional
            // gets the Taiwan language.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return LanguageType.Chinese;
            case SystemLanguage.ChineseTraditional:
                return LanguageType.Chinese_Taiwan;
            case SystemLanguage.French:
                return LanguageType.French;
            case SystemLanguage.German:
                return LanguageType.German;
            case SystemLanguage.Spanish:
                return LanguageType.Spanish;
            case SystemLanguage.Italian:
                return LanguageType.Italian;
            case SystemLanguage.Dutch:
                return LanguageType.Dutch;
            // Turkish maps to the member named Turkey.
            case SystemLanguage.Turkish:
                return LanguageType.Turkey;
            case SystemLanguage.Japanese:
                return LanguageType.Japanese;
            case SystemLanguage.Korean:
                return LanguageType.Korean;
            case SystemLanguage.Portuguese:
                return LanguageType.Portuguese;
            case SystemLanguage.Russian:
                return LanguageType.Russian;
            case SystemLanguage.Thai:
                return LanguageType.Thai;
            // Any other language, Unknown included, falls here.
            default:
                return LanguageType.English;
        }
    }
}
