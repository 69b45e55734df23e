/// <summary>
/// Hero star settings: each star adds AddFactor_f of the base health.
/// </summary>
public class HeroStarConfig
{
    public float AddFactor_f = 0.1f;
}
