/// <summary>
/// Activity theme sent by the server as a number; 0 means no theme.
/// </summary>
public enum EThemeType
{
    EThemeTypeInvalid = 0,
    Halloween = 1,
}
