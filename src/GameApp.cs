using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's root behaviour, the one the engine calls. Awake sets msInstance and creates the
/// systems, Start initialises them and loads the config data, Update ticks them and the network.
/// </summary>
public class GameApp : MonoBehaviour
{
    public static GameApp msInstance;

    public static LanguageType msLanguage = LanguageType.English;

    private ResLoader mResLoader;

    // Names of the window animation clips that GuiController queues when a panel opens or closes.
    public enum EUIShow
    {
        windowIn,
        windowOut,
    }

    private readonly List<KernelSystem> mSystems = new List<KernelSystem>();

    /// <summary>
    /// The loader of the game's data files, a component on the GameApp object.
    /// </summary>
    public static ResLoader ResLoader
    {
        get { return msInstance.mResLoader; }
    }

    void Awake()
    {
        msInstance = this;
        mResLoader = gameObject.GetComponent<ResLoader>();
        if (mResLoader == null)
        {
            mResLoader = gameObject.AddComponent<ResLoader>();
        }
    }

    void Start()
    {
        foreach (KernelSystem system in mSystems)
        {
            system.Init();
        }
    }

    void Update()
    {
        foreach (KernelSystem system in mSystems)
        {
            system.Update(Time.deltaTime);
        }
    }

    void OnApplicationQuit()
    {
        foreach (KernelSystem system in mSystems)
        {
            system.Quit();
        }
    }

    /// <summary>
    /// Runs a config function from InvokeFunctionTemplate: a boxed double, a string, an XTable or null.
    /// </summary>
    public static dynamic InvokeFunction(string name, params object[] args)
    {
        return ClientConfigFunction.Invoke(name, args);
    }

    public void InitTemplateConfig()
    {
        string[] names =
        {
            "Attack", "Build", "Castle", "ClientItem", "Color", "Consumables", "DailyQuest", "ExpeditionaryReward",
            "ExtendFacility", "Facility", "GuildBanner", "GuildPosition", "GuildTech", "HeroAdventure", "InvokeFunction",
            "JimTreasure", "Level", "Magic", "MonsterExtend", "Monster", "MonthCard", "Shop", "Skill", "SocialShare",
            "Tech", "Technology", "User", "VIPPointProduct", "VIP", "Ornament", "PassiveSkill", "Pay", "PlayerBuff",
            "Welfare", "WorldBossCastle", "WorldBossRule",
        };
        IConfigTemplate[] templates =
        {
            AttackTemplate.msInstance, BuildTemplate.msInstance, CastleTemplate.msInstance, ClientItemTemplate.msInstance,
            ColorTemplate.msInstance, ConsumablesTemplate.msInstance, DailyQuestTemplate.msInstance,
            ExpeditionaryRewardTemplate.msInstance, ExtendFacilityTemplate.msInstance, FacilityTemplate.msInstance,
            GuildBannerTemplate.msInstance, GuildPositionTemplate.msInstance, GuildTechTemplate.msInstance,
            HeroAdventureTemplate.msInstance, InvokeFunctionTemplate.msInstance, JimTreasureTemplate.msInstance,
            LevelTemplate.msInstance, MagicTemplate.msInstance, MonsterExtendTemplate.msInstance, MonsterTemplate.msInstance,
            MonthCardTemplate.msInstance, ShopTemplate.msInstance, SkillTemplate.msInstance, SocialShareTemplate.msInstance,
            TechTemplate.msInstance, TechnologyTemplate.msInstance, UserTemplate.msInstance, VIPPointProductTemplate.msInstance,
            VIPTemplate.msInstance, OrnamentTemplate.msInstance, PassiveSkillTemplate.msInstance, PayTemplate.msInstance,
            PlayerBuffTemplate.msInstance, WelfareTemplate.msInstance, WorldBossCastleTemplate.msInstance,
            WorldBossRuleTemplate.msInstance,
        };
        for (int i = 0; i < names.Length; ++i)
        {
            templates[i].LoadDataSheet(ResLoader.GetLuaFile("GameConfig/" + names[i] + "Template.datasheet"));
        }
    }
}
