/// <summary>
/// Castle-protocol request for the lord war result; carries nothing.
/// </summary>
public class CS_GetLordWarResult : MSerialize
{
}
