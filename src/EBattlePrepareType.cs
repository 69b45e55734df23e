/// <summary>
/// Which page the battle-prepare panel opens on.
/// </summary>
public enum EBattlePrepareType
{
    Train = 0,
    Magic = 1,
    HeroThrone = 2,
}
