using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the game's data files, which the build copies to Resources/ beside the game assembly.
/// LoadAsyc reads them all over several frames; Progress goes from 0 to exactly 1 when done.
/// </summary>
public class ResLoader : MonoBehaviour
{
    private static readonly string[] msTextExtensions = { ".datasheet", ".txt", ".json" };

    private float mProgress;

    private bool mIsLoading;

    private Dictionary<string, string> mTexts = new Dictionary<string, string>();

    /// <summary>
    /// Share of the data files read by LoadAsyc, from 0 to 1.
    /// </summary>
    public float Progress
    {
        get { return mProgress; }
    }

    public static string ResourcesFolder
    {
        get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
    }

    /// <summary>
    /// Starts reading every data file, one a frame. A second call while loading or after the load
    /// does nothing.
    /// </summary>
    public void LoadAsyc()
    {
        if (mIsLoading || mProgress == 1f)
        {
            return;
        }

        mIsLoading = true;
        StartCoroutine(LoadAll());
    }

    private IEnumerator LoadAll()
    {
        List<string> files = new List<string>();
        if (Directory.Exists(ResourcesFolder))
        {
            foreach (string file in Directory.GetFiles(ResourcesFolder, "*", SearchOption.AllDirectories))
            {
                if (Array.IndexOf(msTextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                {
                    files.Add(file);
                }
            }
        }
        files.Sort(StringComparer.Ordinal);

        for (int i = 0; i < files.Count; ++i)
        {
            string key = Path.GetRelativePath(ResourcesFolder, files[i]).Replace('\\', '/');
            mTexts[key] = File.ReadAllText(files[i]);
            mProgress = (float)(i + 1) / files.Count;
            yield return null;
        }

        mProgress = 1f;
        mIsLoading = false;
    }

    /// <summary>
    /// The text of Resources/&lt;path&gt;, e.g. "GameConfig/UserTemplate.datasheet". A path without
    /// an extension is tried with .datasheet, .txt and .json. A missing file gives an empty
    /// string, which the templates load as an empty sheet.
    /// </summary>
    public string GetLuaFile(string path)
    {
        string key = path.Replace('\\', '/');
        string text;
        if (mTexts.TryGetValue(key, out text))
        {
            return text;
        }

        string file = FindFile(key);
        if (file == null)
        {
            Debug.Log("ResLoader: no data file " + path);
            return string.Empty;
        }

        return File.ReadAllText(file);
    }

    private static string FindFile(string path)
    {
        string file = Path.Combine(ResourcesFolder, path);
        if (File.Exists(file))
        {
            return file;
        }

        if (Path.GetExtension(path).Length == 0)
        {
            foreach (string extension in msTextExtensions)
            {
                if (File.Exists(file + extension))
                {
                    return file + extension;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Hands the resource at url to callback: a file: address or a path on this machine. Nothing
    /// is fetched from a network address, so there is nothing to keep either; when the file is not
    /// there the callback gets null, which the callers skip.
    /// </summary>
    public void LoadOrDownloadResource(string url, Res.ResType type, bool saveLocal, Action<Res> callback)
    {
        Res res = null;

        string localPath = GetLocalPath(url);
        if (localPath != null && File.Exists(localPath))
        {
            res = new Res(url, type, File.ReadAllBytes(localPath));
        }
        else
        {
            Debug.Log("ResLoader: resource not available " + url);
        }

        if (callback != null)
        {
            callback(res);
        }
    }

    private static string GetLocalPath(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return null;
        }

        Uri uri;
        if (Uri.TryCreate(url, UriKind.Absolute, out uri))
        {
            return uri.IsFile ? uri.LocalPath : null;
        }
        return Path.Combine(ResourcesFolder, url);
    }
}
