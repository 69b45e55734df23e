/// <summary>
/// Spirit effect settings: the factor applied to attack passive skills in a spirit battle.
/// </summary>
public class SpiritEffectsConfig
{
    public float f_PassiveSkill = 1f;
}
