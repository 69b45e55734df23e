/// <summary>
/// How a saved formation stands: in use, holding every facility, or missing some.
/// </summary>
public enum FormationUseState
{
    Using,
    Complete,
    Uncomplete,
}
