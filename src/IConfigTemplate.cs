using System.Globalization;

/// <summary>
/// Base of every config sheet template. Each template keeps its rows in a static table and loads
/// them through its msInstance prototype; ClearPartial drops the tables derived from those rows.
/// </summary>
public abstract class IConfigTemplate
{
    public abstract void LoadDataSheet(string configData);

    public abstract void Clear();

    /// <summary>
    /// Resets the derived tables a template builds lazily; templates without any keep this empty.
    /// </summary>
    public virtual void ClearPartial()
    {
    }

    /// <summary>
    /// Reads a sheet cell as a float with '.' as the decimal point whatever the machine's culture;
    /// an empty cell reads as 0.
    /// </summary>
    public static float ToFloat(string value)
    {
        if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
        {
            return 0f;
        }

        return float.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
