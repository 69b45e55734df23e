/// <summary>
/// OrnamentTargetTypeID column of OrnamentTemplate.
/// </summary>
public enum EOrnamentTargetType
{
}
