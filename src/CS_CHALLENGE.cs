/// <summary>
/// Castle-protocol start of a castle challenge; carries nothing.
/// </summary>
public class CS_CHALLENGE : MSerialize
{
}
