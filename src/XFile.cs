using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Text files under the persistent data folder. Names are relative paths such as
/// "Account/LocalSaved.data".
/// </summary>
public static class XFile
{
    private static string GetPersisitentPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// The file's text, or an empty string when the file does not exist.
    /// </summary>
    public static string LoadPersisitentFile(string fileName)
    {
        string path = GetPersisitentPath(fileName);
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        return File.ReadAllText(path, Encoding.UTF8);
    }

    /// <summary>
    /// Writes the text, replacing the file and creating its folders as needed.
    /// </summary>
    public static void CreatePersisitentFile(string fileName, string content)
    {
        string path = GetPersisitentPath(fileName);
        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllText(path, content ?? string.Empty, new UTF8Encoding(false));
    }

    public static bool IsExistsPersisitentFile(string fileName)
    {
        return File.Exists(GetPersisitentPath(fileName));
    }
}
