// Stand-in for NGUI's Localization: key-to-text tables per language fed by the game or, as NGUI does, read from the
// "Localization" text in the game's Resources on first use; a missing key reads as itself.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    public delegate byte[] LoadFunction(string path);
    public delegate void OnLocalizeNotification();

    public static LoadFunction loadFunction;
    public static OnLocalizeNotification onLocalize;
    public static bool localizationHasBeenSet;

    static readonly Dictionary<string, Dictionary<string, string>> msLanguages = new Dictionary<string, Dictionary<string, string>>();
    static readonly Dictionary<string, string> msReplacement = new Dictionary<string, string>();
    static readonly List<string> msOrder = new List<string>();
    static string msLanguage;
    static bool msLoaded;

    internal static void Reset()
    {
        msLanguages.Clear();
        msReplacement.Clear();
        msOrder.Clear();
        msLanguage = null;
        msLoaded = false;
        localizationHasBeenSet = false;
        loadFunction = null;
        onLocalize = null;
    }

    public static string[] knownLanguages { get { Load(); return msOrder.ToArray(); } }

    // The game's own table, read once: its header names the languages.
    static void Load()
    {
        if (msLoaded) return;
        msLoaded = true;
        // loadFunction is never called here; NGUI calls it, when set, instead of Resources.Load to
        // get the table's bytes.
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset != null) LoadCSV(asset.text);
    }

    /// <summary>The language in use: the one last chosen, else the first one loaded, else "English".</summary>
    public static string language
    {
        get
        {
            Load();
            if (!string.IsNullOrEmpty(msLanguage)) return msLanguage;
            return msOrder.Count > 0 ? msOrder[0] : "English";
        }
        set
        {
            // The chosen language lives only in memory in this stub; NGUI also saves it to
            // PlayerPrefs and reads it back from there.
            if (msLanguage == value) return;
            msLanguage = value;
            localizationHasBeenSet = true;
            Notify();
        }
    }

    static void Notify()
    {
        if (onLocalize != null) onLocalize();
        NGUITools.Broadcast("OnLocalize");
    }

    static Dictionary<string, string> Current
    {
        get
        {
            Dictionary<string, string> d;
            return msLanguages.TryGetValue(language, out d) ? d : null;
        }
    }

    /// <summary>Gives a language its whole table (replacing an earlier one).</summary>
    public static void Set(string languageName, Dictionary<string, string> dictionary)
    {
        // Unlike NGUI, which keeps the given dictionary and makes that language the one in use,
        // this stub copies the table and leaves the language in use as it is.
        if (string.IsNullOrEmpty(languageName)) return;
        if (!msLanguages.ContainsKey(languageName)) msOrder.Add(languageName);
        msLanguages[languageName] = dictionary != null ? new Dictionary<string, string>(dictionary) : new Dictionary<string, string>();
        localizationHasBeenSet = true;
        if (languageName == language) Notify();
    }

    /// <summary>Overrides one key's text in every language.</summary>
    public static void Set(string key, string value)
    {
        if (key == null) return;
        msReplacement[key] = value;
    }

    /// <summary>Sets one key's text in the language in use.</summary>
    public static void ReSet(string key, string value)
    {
        if (key == null) return;
        Dictionary<string, string> d = Current;
        if (d == null)
        {
            d = new Dictionary<string, string>();
            if (!msLanguages.ContainsKey(language)) msOrder.Add(language);
            msLanguages[language] = d;
        }
        d[key] = value;
    }

    public static bool LoadCSV(TextAsset asset) { return asset != null && LoadCSV(asset.text); }

    public static bool LoadCSV(byte[] bytes) { return bytes != null && LoadCSV(Encoding.UTF8.GetString(bytes)); }

    /// <summary>A table whose first row is "KEY,Language1,Language2..." and each next row a key and its texts.</summary>
    public static bool LoadCSV(string text)
    {
        if (string.IsNullOrEmpty(text)) return false;
        if (text[0] == '\uFEFF') text = text.Substring(1);
        List<List<string>> rows = ParseCsv(text);
        if (rows.Count == 0 || rows[0].Count < 2) return false;
        List<string> header = rows[0];
        for (int c = 1; c < header.Count; c++)
        {
            string lang = header[c].Trim();
            if (lang.Length == 0) continue;
            Dictionary<string, string> d;
            if (!msLanguages.TryGetValue(lang, out d))
            {
                d = new Dictionary<string, string>();
                msLanguages[lang] = d;
                msOrder.Add(lang);
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
                d[row[0]] = c < row.Count ? row[c].Replace("\\n", "\n") : "";
            }
        }
        localizationHasBeenSet = true;
        Notify();
        return true;
    }

    static List<List<string>> ParseCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
                    else quoted = false;
                }
                else cell.Append(ch);
            }
            else if (ch == '"') quoted = true;
            else if (ch == ',') { row.Add(cell.ToString()); cell.Clear(); }
            else if (ch == '\r') { }
            else if (ch == '\n')
            {
                row.Add(cell.ToString());
                cell.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else cell.Append(ch);
        }
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>The text for a key in the language in use, or the key itself when there is none.</summary>
    public static string Get(string key)
    {
        if (key == null) return null;
        string val;
        if (msReplacement.TryGetValue(key, out val)) return val;
        Dictionary<string, string> d = Current;
        if (d != null && d.TryGetValue(key, out val)) return val;
        return key;
    }

    /// <summary>The key's text with the arguments formatted in.</summary>
    public static string Get(string key, params object[] args)
    {
        string text = Get(key);
        if (text == null || args == null || args.Length == 0) return text;
        try { return string.Format(text, args); }
        catch (System.FormatException) { return text; }
    }

    public static string Format(string key, params object[] parameters) { return Get(key, parameters); }

    public static bool Exists(string key)
    {
        if (key == null) return false;
        if (msReplacement.ContainsKey(key)) return true;
        Dictionary<string, string> d = Current;
        return d != null && d.ContainsKey(key);
    }
}
