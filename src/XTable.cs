using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// String-keyed values: window attributes, panel messages, save files and the tables that the
/// config functions return. Values read from Lua text are long, double, string, bool or XTable;
/// the typed getters convert any numeric kind. Keys keep the order in which they were first set.
/// </summary>
public class XTable
{
    private Dictionary<string, object> mValues = new Dictionary<string, object>();

    private List<string> mKeys = new List<string>();

    public XTable()
    {
    }

    /// <summary>
    /// The value under key, or null when there is none. Setting null removes the key.
    /// </summary>
    public object this[string key]
    {
        get
        {
            object value = null;
            mValues.TryGetValue(key, out value);
            return value;
        }
        set
        {
            if (value == null)
            {
                if (mValues.Remove(key))
                {
                    mKeys.Remove(key);
                }
                return;
            }

            if (!mValues.ContainsKey(key))
            {
                mKeys.Add(key);
            }
            mValues[key] = value;
        }
    }

    public bool Contains(string key)
    {
        return mValues.ContainsKey(key);
    }

    public List<string> Keys
    {
        get { return new List<string>(mKeys); }
    }

    /// <summary>
    /// The value as an int; fractions are cut off, a missing key or unreadable value gives 0.
    /// </summary>
    public int Int(string key)
    {
        return (int)ToDouble(this[key]);
    }

    public float Float(string key)
    {
        return (float)ToDouble(this[key]);
    }

    /// <summary>
    /// The value as text; numbers are written with '.' as the decimal point, a missing key gives
    /// an empty string.
    /// </summary>
    public string String(string key)
    {
        return ToText(this[key]);
    }

    /// <summary>
    /// The value as a format string filled with args; without args the text is returned as is.
    /// </summary>
    public string String(string key, params object[] args)
    {
        string text = String(key);
        if (args == null || args.Length == 0)
        {
            return text;
        }
        return string.Format(text, args);
    }

    /// <summary>
    /// A new T whose public fields and properties are set from the values of the same name;
    /// members without a value keep their defaults.
    /// </summary>
    public T ToObject<T>() where T : new()
    {
        return (T)ToObject(typeof(T));
    }

    private object ToObject(Type type)
    {
        object target = Activator.CreateInstance(type);
        foreach (string key in mKeys)
        {
            object value = mValues[key];

            FieldInfo field = type.GetField(key, BindingFlags.Public | BindingFlags.Instance);
            if (field != null && !field.IsInitOnly)
            {
                field.SetValue(target, ConvertTo(value, field.FieldType));
                continue;
            }

            PropertyInfo property = type.GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
            {
                property.SetValue(target, ConvertTo(value, property.PropertyType));
            }
        }
        return target;
    }

    private static object ConvertTo(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }
        if (type == typeof(string))
        {
            return ToText(value);
        }
        if (type == typeof(bool))
        {
            return ToBool(value);
        }
        if (type.IsEnum)
        {
            if (value is string && Enum.IsDefined(type, (string)value))
            {
                return Enum.Parse(type, (string)value);
            }
            return Enum.ToObject(type, (long)ToDouble(value));
        }
        if (type.IsPrimitive || type == typeof(decimal))
        {
            return Convert.ChangeType(ToDouble(value), type, CultureInfo.InvariantCulture);
        }
        if (value is XTable && type.IsClass && type.GetConstructor(Type.EmptyTypes) != null)
        {
            return ((XTable)value).ToObject(type);
        }
        return null;
    }

    internal static double ToDouble(object value)
    {
        if (value == null)
        {
            return 0;
        }
        if (value is bool)
        {
            return (bool)value ? 1 : 0;
        }
        if (value is string)
        {
            double result;
            if (double.TryParse(((string)value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }
        if (value is Enum)
        {
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }
        if (value is IConvertible)
        {
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }
        return 0;
    }

    internal static string ToText(object value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        if (value is string)
        {
            return (string)value;
        }
        if (value is bool)
        {
            return (bool)value ? "true" : "false";
        }
        if (value is XTable)
        {
            return XDataExchange.Lua.GetString((XTable)value);
        }
        if (value is double)
        {
            return ((double)value).ToString("R", CultureInfo.InvariantCulture);
        }
        if (value is float)
        {
            return ((float)value).ToString("R", CultureInfo.InvariantCulture);
        }
        if (value is IFormattable && !(value is Enum))
        {
            return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
        }
        return value.ToString();
    }

    private static bool ToBool(object value)
    {
        if (value is string)
        {
            string text = ((string)value).Trim();
            return text == "true" || text == "True" || ToDouble(text) != 0;
        }
        return ToDouble(value) != 0;
    }
}
