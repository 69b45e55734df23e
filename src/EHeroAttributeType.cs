/// <summary>
/// The hero attribute the hero-throne panel shows first; the guide sets it to point at one.
/// </summary>
public enum EHeroAttributeType
{
    Blood,
    Attack,
}
