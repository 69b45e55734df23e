// Stand-in for NGUI's UIInput: a text field; typing is setting value (runs onChange), Submit runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public enum OnReturnKey { Default, Submit, NewLine }

    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public OnReturnKey onReturnKey = OnReturnKey.Default;
    public KeyboardType keyboardType = KeyboardType.Default;
    public bool hideInput;
    public Validation validation = Validation.None;
    public int characterLimit;
    public string savedAs;
    public Color activeTextColor = Color.white;
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public Color selectionColor = new Color(1f, 223f / 255f, 141f / 255f, 0.5f);
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnValidate onValidate;

    [SerializeField] protected string mValue = "";
    [SerializeField] protected string mDefaultText = "";
    [System.NonSerialized] bool mSelected;

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    public string value
    {
        get { return mValue; }
        set { Set(value, true); }
    }

    [System.Obsolete("Use UIInput.value instead")]
    public string text { get { return value; } set { this.value = value; } }

    public bool isSelected
    {
        get { return mSelected; }
        set
        {
            mSelected = value;
            selection = value ? this : selection == this ? null : selection;
        }
    }

    public void Set(string value, bool notify)
    {
        string v = Validate(value ?? "");
        if (mValue == v) return;
        mValue = v;
        UpdateLabel();
        if (notify) ExecuteOnChange();
    }

    string Validate(string val)
    {
        if (characterLimit > 0 && val.Length > characterLimit) val = val.Substring(0, characterLimit);
        if (validation == Validation.None && onValidate == null) return val;
        System.Text.StringBuilder sb = new System.Text.StringBuilder(val.Length);
        foreach (char c in val)
        {
            char r = onValidate != null ? onValidate(sb.ToString(), sb.Length, c) : Allowed(sb, c);
            if (r != 0) sb.Append(r);
        }
        return sb.ToString();
    }

    char Allowed(System.Text.StringBuilder sb, char c)
    {
        switch (validation)
        {
            case Validation.Integer: return char.IsDigit(c) || (c == '-' && sb.Length == 0) ? c : (char)0;
            case Validation.Float: return char.IsDigit(c) || (c == '-' && sb.Length == 0) || (c == '.' && sb.ToString().IndexOf('.') < 0) ? c : (char)0;
            case Validation.Alphanumeric: return char.IsLetterOrDigit(c) ? c : (char)0;
            case Validation.Username: return char.IsLetterOrDigit(c) ? char.ToLowerInvariant(c) : (char)0;
            // Name and Filename fall through to here and accept every character, unlike NGUI,
            // which capitalises names and drops characters not allowed in file names.
            default: return c;
        }
    }

    protected void ExecuteOnChange()
    {
        if (onChange.Count == 0) return;
        UIInput previous = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = previous; }
    }

    /// <summary>The player pressing Return in the field.</summary>
    public void Submit()
    {
        if (onSubmit.Count == 0) return;
        UIInput previous = current;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = previous; }
    }

    public void RemoveFocus() { isSelected = false; }
    public void SaveValue() { if (!string.IsNullOrEmpty(savedAs)) PlayerPrefs.SetString(savedAs, mValue); }
    public void LoadValue() { if (!string.IsNullOrEmpty(savedAs)) value = PlayerPrefs.GetString(savedAs, mValue); }

    protected void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue)) label.text = mDefaultText;
        else if (inputType == InputType.Password) label.text = new string('*', mValue.Length);
        else label.text = mValue;
    }

    void Awake()
    {
        if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
        if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) mValue = PlayerPrefs.GetString(savedAs);
    }

    void OnSelect(bool isSelected) { this.isSelected = isSelected; }
}
