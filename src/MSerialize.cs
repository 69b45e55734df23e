using System.Reflection;

/// <summary>
/// A castle-protocol object (the CS_* classes): its public fields travel as a Lua table text,
/// which GameApp.SendServerXtable sends under an ECaslteProtoID.
/// </summary>
public class MSerialize
{
    /// <summary>
    /// The public instance fields, by name.
    /// </summary>
    public XTable ToXTable()
    {
        XTable table = new XTable();
        foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(this);
            if (value != null)
            {
                table[field.Name] = value;
            }
        }
        return table;
    }

    public string ToLuaString()
    {
        return XDataExchange.Lua.GetString(ToXTable());
    }
}
