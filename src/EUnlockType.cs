/// <summary>
/// UnlockTypeID column of OrnamentTemplate.
/// </summary>
public enum EUnlockType
{
}
