using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero the player owns (or, built from a type alone, one not yet owned). mMonsterTemplate is
/// the template of its current level; mHpLife its health from 0 to 1; mState 0 when it rests in
/// town.
/// </summary>
public class Hero
{
    // A hero at zero health is whole again after this many seconds.
    public const int HealSeconds = 3600;

    public MonsterTemplate mMonsterTemplate;

    public int mExp;

    public float mHpLife = 1f;

    public int mState;

    public bool mIsOwned;

    /// <summary>
    /// A hero of the type that the player does not own, shown at its first level.
    /// </summary>
    public Hero(EHeroType heroType)
    {
        Dictionary<int, MonsterTemplate> levels;
        if (MonsterTemplate.HeroDic.TryGetValue(heroType, out levels) && levels.ContainsKey(1))
        {
            mMonsterTemplate = levels[1];
        }
        mIsOwned = false;
    }

    public Hero(MonsterTemplate template)
    {
        mMonsterTemplate = template;
        mIsOwned = true;
    }

    public EHeroType HeroType
    {
        get { return mMonsterTemplate.HeroType; }
    }

    public int Level
    {
        get { return mMonsterTemplate.Level; }
    }

    /// <summary>
    /// Experience needed to leave the current level: 100 per level.
    /// </summary>
    public int ExpMax
    {
        get { return mMonsterTemplate.Level * 100; }
    }

    public bool IsMaxLevel
    {
        get { return GetLevelTemplate(mMonsterTemplate.Level + 1) == null; }
    }

    private MonsterTemplate GetLevelTemplate(int level)
    {
        Dictionary<int, MonsterTemplate> levels;
        MonsterTemplate template = null;
        if (MonsterTemplate.HeroDic.TryGetValue(mMonsterTemplate.HeroType, out levels))
        {
            levels.TryGetValue(level, out template);
        }
        return template;
    }

    /// <summary>
    /// Adds experience, raising the level while the experience reaches ExpMax. At the top level no
    /// more is taken. Returns the experience actually taken.
    /// </summary>
    public int AddExp(int exp)
    {
        if (exp <= 0 || mMonsterTemplate == null)
        {
            return 0;
        }
        int taken = 0;
        while (exp > 0 && !IsMaxLevel)
        {
            int need = ExpMax - mExp;
            if (exp >= need)
            {
                exp -= need;
                taken += need;
                mExp = 0;
                mMonsterTemplate = GetLevelTemplate(mMonsterTemplate.Level + 1);
            }
            else
            {
                mExp += exp;
                taken += exp;
                exp = 0;
            }
        }
        return taken;
    }

    /// <summary>
    /// After a battle the hero keeps at most the health it ended the battle with (0 to 1).
    /// </summary>
    public void DeductHp(float hpLife)
    {
        mHpLife = Mathf.Clamp01(Mathf.Min(mHpLife, hpLife));
    }

    /// <summary>
    /// Seconds until the hero is whole again.
    /// </summary>
    public int GetHealTimeLeft()
    {
        if (mHpLife >= 1f)
        {
            return 0;
        }
        return Mathf.CeilToInt((1f - mHpLife) * HealSeconds);
    }

    /// <summary>
    /// Heals the hero at once for the crystal cost of its remaining heal time, when the player can
    /// pay it.
    /// </summary>
    public bool HealthHero()
    {
        int cost = GameWorld.TimeCostCrystal(GetHealTimeLeft(), false, 1);
        Town town = GameApp.GameWorld.PlayerTown;
        if (town == null || !town.ReductResources(ECurrencyType.Crystal, cost, "hero_heal"))
        {
            return false;
        }
        mHpLife = 1f;
        return true;
    }

    /// <summary>
    /// Feeds all the player's spirit to the hero as experience.
    /// </summary>
    public void UseSprite()
    {
        Town town = GameApp.GameWorld.PlayerTown;
        if (town == null || town.Spirit <= 0)
        {
            return;
        }
        int spirit = town.Spirit;
        if (town.ReductResources(ECurrencyType.Spirit, spirit))
        {
            AddExp(spirit);
        }
    }
}
