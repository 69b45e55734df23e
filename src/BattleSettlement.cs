using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What one battle earned and cost, filled while the battle runs and read by Town.EndForBattle.
/// </summary>
public class BattleSettlement
{
    // The war logs saved by the settlements of this session, newest last.
    public static List<XTable> msWarLogs = new List<XTable>();

    public EBattleType BattleType;

    public int StarGrade;

    // 0 to 1: how much of the enemy town was destroyed.
    public float BattleCompleteness;

    public bool IsQuit;

    public int MagicPoints;

    public int AcquireGold;

    public int AcquireMeat;

    public int AttackMedal;

    public int AttackBlood1;

    public int AttackBlood2;

    public int AttackBlood3;

    public int AttackBlood4;

    public int AttackActivityPoint;

    public int AttackHeroExp;

    public Dictionary<EHeroType, int> AttackHeroExpDic = new Dictionary<EHeroType, int>();

    // Looted items: item template id to count.
    public Dictionary<int, int> mLootItems = new Dictionary<int, int>();

    public Replay mReplay;

    // How many online battles have ended in this session.
    public static int msOnlineBattleCount;

    public BattleSettlement(EBattleType battleType)
    {
        BattleType = battleType;
    }

    /// <summary>
    /// Counts an ended online battle.
    /// </summary>
    public void BattleEndCount()
    {
        msOnlineBattleCount++;
    }

    /// <summary>
    /// The recording of this battle, made on first use.
    /// </summary>
    public Replay LoadReplay()
    {
        if (mReplay == null)
        {
            mReplay = new Replay();
            mReplay.mBattleType = BattleType;
        }
        return mReplay;
    }

    /// <summary>
    /// The world boss score: one point per percent destroyed, times the star grade plus one.
    /// </summary>
    public int GetWorldBossScore()
    {
        return (int)(BattleCompleteness * 100f) * (StarGrade + 1);
    }

    private XTable NewLog()
    {
        XTable log = new XTable();
        log["BattleType"] = (int)BattleType;
        log["StarGrade"] = StarGrade;
        log["Completeness"] = (double)BattleCompleteness;
        log["Time"] = GameApp.GameSystemTime;
        return log;
    }

    /// <summary>
    /// Saves the result and loot of a player-versus-player kind of battle.
    /// </summary>
    public void SaveBattleingInfo()
    {
        XTable log = NewLog();
        log["Gold"] = AcquireGold;
        log["Meat"] = AcquireMeat;
        log["Medal"] = AttackMedal;
        log["Blood1"] = AttackBlood1;
        log["ActivityPoint"] = AttackActivityPoint;
        msWarLogs.Add(log);
        AddMailLog(EMailType.Attack, GameApp.GameWorld.mEnemyTown);
    }

    public void SaveNpcAttackWarLog(NpcManager npcManager)
    {
        XTable log = NewLog();
        log["Level"] = npcManager.mCurrentLevel != null ? npcManager.mCurrentLevel.TemplateID : 0;
        log["Quit"] = IsQuit;
        msWarLogs.Add(log);
    }

    public void SaveNpcDefenseWarLog(NpcManager npcManager, List<CombatUnit> defenseArmy)
    {
        XTable log = NewLog();
        log["Level"] = npcManager.mCurrentLevel != null ? npcManager.mCurrentLevel.TemplateID : 0;
        log["Quit"] = IsQuit;
        log["Defenders"] = defenseArmy != null ? defenseArmy.Count : 0;
        msWarLogs.Add(log);
        AddMailLog(EMailType.Defense, null);
    }

    // The battle's log goes to the mail box with its recording: stars, part destroyed, medals won
    // and the enemy town's player.
    private void AddMailLog(EMailType type, Town enemy)
    {
        MailLog mail = new MailLog();
        foreach (int id in GameApp.MailSystem.mMailLogs.Keys)
        {
            mail.Id = Mathf.Max(mail.Id, id);
        }
        mail.Id++;
        mail.Type = type;
        mail.Result = StarGrade > 0 ? 1 : 0;
        mail.BattleTime = GameApp.GameSystemTime;
        mail.Star = StarGrade;
        mail.DestroyPartion = (int)(BattleCompleteness * 100f);
        mail.AwardMedal = AttackMedal;
        mail.ReplayId = mReplay != null ? mReplay.ReplayId ?? string.Empty : string.Empty;
        if (enemy != null)
        {
            mail.EnemyId = enemy.PlayerId;
            mail.EnemyLevel = enemy.PlayerLevel;
            mail.EnemyName = enemy.NickName;
        }
        GameApp.MailSystem.AddMailLog(mail);
    }

    public void SaveCastleIntrudeWarLog()
    {
        XTable log = NewLog();
        log["HeroExp"] = AttackHeroExp;
        msWarLogs.Add(log);
    }
}
