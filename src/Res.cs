using System.IO;
using UnityEngine;

/// <summary>
/// A resource that ResLoader found for an address, handed to the caller's callback.
/// </summary>
public class Res
{
    public enum ResType
    {
        Texture,
    }

    private string mUrl;

    private ResType mType;

    private byte[] mBytes;

    public Res(string url, ResType type, byte[] bytes)
    {
        mUrl = url;
        mType = type;
        mBytes = bytes;
    }

    /// <summary>
    /// The address the resource was asked for, as the caller gave it.
    /// </summary>
    public string Url
    {
        get { return mUrl; }
    }

    public ResType Type
    {
        get { return mType; }
    }

    public byte[] Bytes
    {
        get { return mBytes; }
    }

    /// <summary>
    /// The resource as an engine object, named after the file the address ends in.
    /// </summary>
    public T LoadRes<T>() where T : Object
    {
        return Resources.Load<T>(Path.GetFileNameWithoutExtension(mUrl));
    }
}
