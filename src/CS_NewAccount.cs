/// <summary>
/// Castle-protocol account creation: the chosen name and the language.
/// </summary>
public class CS_NewAccount : MSerialize
{
    public string Identifer;
    public int LanguageType;
}
