/*
 * Runs a timed hero adventure event against server-built enemy castles. OnHeroSamNotify sets the
 * end time, level, stars and maximum level. Challenge sends a start request and keeps a callback
 * until OnSC_StartHeroSam answers. On success that handler turns the response into the enemy town,
 * calls back and deducts the level cost. After the battle, SendEndHeroSam reports the stars and
 * UpdateLevel grants rewards for newly earned stars and advances the level. The chosen hero ids
 * are saved in LocalSaved as comma-separated text and loaded on first use.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Sproto;

public class SamHeroTreasure
{
    /// <summary>
    /// Server time at which the event closes; IsOpen and TimeLeft compare it with
    /// GameApp.GameSystemTime.
    /// </summary>
    int mEndTime;
    int mMaxLevel;
    int mCurrentStar;
    /// <summary>
    /// Level captured when Challenge is called, so GetBattleTemplate still gives the level fought
    /// after UpdateLevel has moved mCurrentLevel on.
    /// </summary>
    int mBattleLevel;
    
    public readonly int MaxSlot = 7;

    int mCurrentLevel = 1;
    /// <summary>
    /// False until the list has been read from LocalSaved or assigned.
    /// </summary>
    bool bLoad = false;

    List<int> mHeroList = new List<int>();
    public List<int> HeroList
    {
        get
        {
            // The flag is set before Load runs, so only the first get reads the saved text.
            if (bLoad == false)
            {
                bLoad = true;
                Load();
            }
            return mHeroList;
        }
        // Assigning the list saves it at once and sets the flag, so a later get never reloads the
        // old saved text over it.
        set
        {
            bLoad = true;
            mHeroList = value;
            Save();
        }
    }

    public List<Hero> GetHeros()
    {
        List<Hero> heros = new List<Hero>();
        for (int i = 0; i < HeroList.Count; i++)
        {
            Hero hero = null;
            // Ids are cast to EHeroType; ids with no hero in the town are dropped, so the result
            // can be shorter than HeroList.
            GameApp.GameWorld.PlayerTown.Heroes.TryGetValue((EHeroType)HeroList[i], out hero);
            if (hero != null)
            {
                heros.Add(hero);
            }
        }
        return heros;
    }
    public List<Hero> GetAllReadyHeros()
    {
        List<Hero> heros = new List<Hero>();
        for (int i = 0; i < HeroList.Count; i++)
        {
            Hero hero = null;
            GameApp.GameWorld.PlayerTown.Heroes.TryGetValue((EHeroType)HeroList[i], out hero);
            // Keeps only heroes whose mState is 0.
            if (hero != null && hero.mState == 0)
            {
                heros.Add(hero);
            }
        }
        return heros;
    }

    public NpcReward mReward = new NpcReward();

    System.Action<bool>mActionChallenge;

    public int CurrentLevel
    {
        get { return mCurrentLevel; }
    }
    public int CurrentStar
    {
        get { return mCurrentStar; }
    }

    public bool IsOpen
    {
        get
        {
            return mEndTime > GameApp.GameSystemTime;
        }
    }
    public int TimeLeft
    {
        get
        {
            // Goes negative once the end time has passed.
            return mEndTime - GameApp.GameSystemTime;
        }
    }

    /// <summary>
    /// 获取战斗关卡模板
    /// </summary>
    /// <returns></returns>
    public HeroAdventureTemplate GetBattleTemplate()
    {
        return HeroAdventureTemplate.GetTemplate(mBattleLevel);
    }

    /// <summary>
    /// 服务器通知英雄冒险活动时间
    /// </summary>
    /// <param name="message"></param>
    public void OnHeroSamNotify(Sproto.SprotoTypeBase message)
    {
        if (message == null)
            return;
        SprotoType.HeroSamNotify.request notify = message as SprotoType.HeroSamNotify.request;
        mEndTime = (int)notify.end_time;
        mCurrentStar = (int)notify.star;
        mCurrentLevel = (int)notify.level;
        mMaxLevel = (int)notify.max_level;
    }

    /// <summary>
    /// 挑战
    /// </summary>
    public void Challenge(System.Action<bool> action)
    {
        // The level is captured before the request goes out.
        mBattleLevel = mCurrentLevel;
        // Only one callback is held; a second Challenge before the response replaces the first.
        mActionChallenge = action;
        SprotoType.StartHeroSam.request request = new SprotoType.StartHeroSam.request();
        GameApp.SendToServer(request, GameApp.EGAME_SC_REQ_WARTAG.REQ_START_HERO_SAM);
    }
    public bool IsCompleteSam()
    {
        // UpdateLevel clamps to this exact state after the last level is cleared with three stars.
        return mCurrentLevel == mMaxLevel && mCurrentStar == 3;
    }

    void Save()
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < HeroList.Count; i++)
        {
            // Every id is followed by a comma, so ids 3 and 7 are stored as "3,7,".
            builder.AppendFormat("{0},", HeroList[i]);

        }
        LocalSaved.Instance.SamHeroMonsters = builder.ToString();
        LocalSaved.Instance.SavedFile();
    }
    void Load()
    {
        List<int> heroList = new List<int>();
        string[] entries =
            LocalSaved.Instance.SamHeroMonsters.Split(new char[] { ',' });
        for (int i = 0; i < entries.Length; i++)
        {
            int id = 0;
            // An entry that int.TryParse cannot read leaves id at 0, and that 0 is still added.
            int.TryParse(entries[i], out id);
            heroList.Add(id);
        }
        mHeroList = heroList;
    }
    /// <summary>
    /// Swaps every building of type from for a new building of type to at the same x and y.
    /// </summary>
    void ReplaceBuilding(SprotoType.town.Town town, EBuildingType from, EBuildingType to)
    {
        int palaceLv = (int)town.profile.castle_level;
        FacilityTemplate firstTemplate = FacilityTemplate.LevelMaxTempalteByPalaceLevel(to, palaceLv);
        // The new buildings take the highest level allowed for type to at the current castle
        // level, or level 1 if there is no template.
        int level = firstTemplate == null ? 1 : firstTemplate.Level;

        if (!town.HasLayout)
            return;
        List<long> bidTobeReplaced = new List<long>();
        int maxId = 1;
        foreach (SprotoType.town.BuildingProfile bp in town.layout.Values)
        {
            // A bid packs an instance number and a building type as number * 256 + type. For
            // example, bid 773 is type 5 with instance number 3.
            EBuildingType buildingType = (EBuildingType)(int)(bp.bid % 256);
            if (buildingType == to)
            {
                // The highest instance number already used by type to is tracked, so new bids do
                // not collide with existing ones. It starts at 1, so the first new instance number
                // is at least 2.
                int id = (int)(bp.bid / 256);
                if (id > maxId)
                {
                    maxId = id;
                }
            }
            else if (buildingType == from)
            {
                bidTobeReplaced.Add(bp.bid);
            }
        }
        // The bids are collected first, so the layout is not changed while its Values are being
        // enumerated.
        for (int i = 0; i < bidTobeReplaced.Count; i++)
        {
            SprotoType.town.BuildingProfile source = town.layout[bidTobeReplaced[i]];
            SprotoType.town.BuildingProfile newBp = new SprotoType.town.BuildingProfile();
            newBp.x = source.x;
            newBp.y = source.y;
            maxId++;
            // If the highest instance number of type to is 4, the first replacement becomes 5 *
            // 256 + (int)to.
            newBp.bid = maxId * 256 + (int)to;
            newBp.level = level;
            //首先增加需要添加的建筑
            town.layout.Add(newBp.bid, newBp);

        }
        // Removal runs only after all additions, so source can still be read from the layout in
        // the loop above.
        for (int i = 0; i < bidTobeReplaced.Count; i++)
        {
            //删除需要删除的建筑
            town.layout.Remove(bidTobeReplaced[i]);
        }
    }

    /// <summary>
    /// 获取当前关卡模板
    /// </summary>
    /// <returns></returns>
    public HeroAdventureTemplate GetCurrentTemplate()
    {
        return HeroAdventureTemplate.GetTemplate(mCurrentLevel);
    }

    public void OnSC_StartHeroSam(Sproto.SprotoTypeBase message)
    {
        if (message == null)
            return;
        SprotoType.StartHeroSam.response response = message as SprotoType.StartHeroSam.response;

        // A refused start comes without a town: the waiting curtain hears of it and no cost is taken.
        if (!response.HasTown)
        {
            // The callback is cleared after it runs, so a later response cannot fire it again.
            if (mActionChallenge != null)
            {
                mActionChallenge(false);
                mActionChallenge = null;
            }
            return;
        }

        Town town = new Town();

        HeroAdventureTemplate template = GetCurrentTemplate();
        // The castle style and name come from the current level's template.
        response.town.profile.castle_style = template.CastleStyle;
        string desc = Localization.Get(template.CastleName);
        StringBuilder builder = new StringBuilder();
        // The localized CastleName text is used as a format string, with the server's town name as
        // argument {0}.
        response.town.profile.name = builder.AppendFormat(desc, response.town.profile.name).ToString();

        //英雄冒险的话,要把弹簧地刺换成爆炸桶
        ReplaceBuilding(response.town, EBuildingType.SpringTrap, EBuildingType.BoomBarrel);

        // The layout is edited before LoadTownInfo, so the loaded enemy town already holds the
        // replaced buildings.
        town.LoadTownInfo(response.town);
        GameApp.GameWorld.mEnemyTown = town;
        if (mActionChallenge != null)
        {
            mActionChallenge(true);
            mActionChallenge = null;
            // The cost is deducted only when a Challenge callback was waiting.
            ReductCost();
        }
    }

    /// <summary>
    /// 通关后发送给服务器
    /// </summary>
    public void SendEndHeroSam(int star)
    {
        Town town = GameApp.GameWorld.PlayerTown;
        SprotoType.EndHeroSam.request req = new SprotoType.EndHeroSam.request();
        req.star = star;				// 	星数
        // A checksum of the player's town resources is sent along with the star count.
        req.checksum = town.GenResourceCheckSum();
        GameApp.SendToServer(req, GameApp.EGAME_SC_REQ_WARTAG.REQ_END_HERO_SAM);
    }

    void SetReward(int nowStar, int beforeStar)
    {
        // Cleared first, so mReward is empty when no new stars were earned.
        mReward.Clear();

        if (nowStar <= beforeStar)
            return;
        HeroAdventureTemplate template = GetCurrentTemplate();
        // For example, going from 1 star to 3 adds GetReward(2) and GetReward(3).
        for (int i = beforeStar; i < nowStar; i++)
        {
            mReward.AddReward(template.GetReward(i + 1));
        }
    }

    public int GetUnlockCount()
    {
        // A client config function is evaluated with the palace level, and its double result is
        // truncated to int.
        double ret = GameApp.InvokeFunction(EClientConfig_FuncName.HeroAdventureNumber.ToString(), GameApp.GameWorld.PlayerTown.PalaceLevel);
        return (int)ret;
    }

    public void UpdateLevel(int star)
    {
        // Rewards are worked out before the level changes, so they come from the level just
        // played.
        SetReward(star, mCurrentStar);

        if (star > mCurrentStar)
        {
            GameApp.GameWorld.PlayerTown.AddNpcResource(mReward, "castle_samhero");
            //成功了,如果成功了3颗星,进入下一关,否则在本关
            if (star == 3)
            {
                // Three stars move play to the next level at 0 stars. At the maximum level the
                // values are clamped back to that level with 3 stars, which IsCompleteSam reports.
                mCurrentLevel++;
                mCurrentStar = 0;
                if (mCurrentLevel > mMaxLevel)
                {
                    mCurrentLevel = mMaxLevel;
                    mCurrentStar = 3;
                }
            }
            else
            {
                mCurrentStar = star;
            }
        }
    }

    /// <summary>
    /// 给英雄发送请求
    /// </summary>
    public void SendHealHero()
    {
        // The heroes to heal and the crystal cost are gathered before any local HP reset, since
        // both depend on mHpLife being below 1.
        List<long> heros = GetNeedHealHeros();
        int crystals = GetHealCost();
        SprotoType.FillHeroHpList.request request = new SprotoType.FillHeroHpList.request();
        request.crystal = crystals;
        request.heros = heros;
        GameApp.SendToServer(request, GameApp.EGAME_SC_REQ_WARTAG.REQ_FILL_HERO_HP_LIST);
        // Crystals are taken locally as well as sent in the request.
        GameApp.GameWorld.PlayerTown.ReductResources(ECurrencyType.Crystal, crystals, "healallhero");
        //本地修复英雄血量
        for (int i = 0; i < heros.Count; i++)
        {
            Hero hero = null;
            GameApp.GameWorld.PlayerTown.Heroes.TryGetValue((EHeroType)heros[i], out hero);
            if (hero != null)
            {
                // An mHpLife of 1 is full health; IsHeroInjured and GetHealCost treat anything
                // below it as injured.
                hero.mHpLife = 1;
            }
        }
    }

    public bool IsEnoughCost()
    {
        return GameApp.GameWorld.PlayerTown.IsEnoughCurrency(GetCurrentTemplate().GetCost());
    }

    public bool IsHeroInjured()
    {
        List<Hero> heros = GetHeros();
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i].mHpLife < 1)
            {
                return true;
            }
        }
        return false;
    }
    public int GetHealCost()
    {
        List<Hero> heros = GetHeros();
        int cost = 0;
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i].mHpLife < 1)
            {
                // Sums the crystal price of each injured hero's remaining heal time.
                cost += GameWorld.TimeCostCrystal(heros[i].GetHealTimeLeft());
            }
        }
        return cost;
    }
    public List<long> GetNeedHealHeros()
    {
        List<long> injured = new List<long>();
        for (int i = 0; i < HeroList.Count; i++)
        {
            Hero hero = null;
            GameApp.GameWorld.PlayerTown.Heroes.TryGetValue((EHeroType)HeroList[i], out hero);
            if (hero != null && hero.mHpLife < 1)
            {
                injured.Add(HeroList[i]);
            }
        }
        return injured;
    }

    /// <summary>
    /// Uses the current level's template, so it must run before UpdateLevel moves the level on.
    /// </summary>
    void ReductCost()
    {
        GameApp.GameWorld.PlayerTown.ReductResources(GetCurrentTemplate().GetCost());
    }
}
