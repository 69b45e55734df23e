using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Records a live battle as the keyframes BattlePlayer plays. A keyframe is an opcode character,
/// a 3-digit timestamp in ticks of 1/300 s (Coding digits) and a payload of Coding digits; frames
/// are joined with '^'. GetRecord writes RecordVersion, the Base64 of the LZF-compressed UTF-8
/// text, '*' and the length of that Base64 text. Payloads never hold the separators ('^', '*',
/// '&lt;') nor the transport substitutes BattlePlayer.RecoveData expands, so texts (the town, effect
/// names) are written through SafeText.
/// </summary>
public class Recorder
{
    /// <summary>Version tag every recording carries; none of its characters occurs in Base64.</summary>
    public string RecordVersion = "#RV1#";

    /// <summary>
    /// Death animation names; a death keyframe holds the start (one digit) and length of its name
    /// in this text.
    /// </summary>
    public string AnimationStr = "DeathDeath1Death2DieDead";

    /// <summary>Characters a payload must not hold.</summary>
    public const string UnsafeCharacters = "^*<`|.>:?]\\@#$%&()!";

    struct Frame
    {
        public int Tick;
        public int Order;
        public string Text;
    }

    List<Frame> mFrames = new List<Frame>();
    bool mIsRecording = false;
    float mTime = 0f;

    public bool IsRecording
    {
        get { return mIsRecording; }
    }

    /// <summary>Battle time in seconds the next frames are stamped with.</summary>
    public float Time
    {
        get { return mTime; }
        set { mTime = value; }
    }

    public int FrameCount
    {
        get { return mFrames.Count; }
    }

    public void Start()
    {
        mFrames.Clear();
        mTime = 0f;
        mIsRecording = true;
    }

    public void Stop()
    {
        mIsRecording = false;
    }

    /// <summary>Advances the battle time by a (scaled) frame time.</summary>
    public void Update(float elapsed)
    {
        if (mIsRecording)
        {
            mTime += elapsed;
        }
    }

    /// <summary>Adds a keyframe at the current time.</summary>
    public void Record(char opcode, string payload)
    {
        if (!mIsRecording)
        {
            return;
        }
        Frame frame = new Frame();
        frame.Tick = Mathf.Max(0, (int)(mTime * 300f));
        frame.Order = mFrames.Count;
        frame.Text = opcode + Coding.To64Coding(frame.Tick, 3) + payload;
        mFrames.Add(frame);
    }

    /// <summary>The keyframes in time order (frames of one tick in the order they were made).</summary>
    public List<string> GetFrames()
    {
        List<Frame> sorted = new List<Frame>(mFrames);
        sorted.Sort((a, b) => a.Tick != b.Tick ? a.Tick.CompareTo(b.Tick) : a.Order.CompareTo(b.Order));
        List<string> frames = new List<string>();
        foreach (Frame frame in sorted)
        {
            frames.Add(frame.Text);
        }
        return frames;
    }

    /// <summary>The recording as the text BattlePlayer.Begin reads.</summary>
    public string GetRecord()
    {
        return Encode(GetFrames());
    }

    /// <summary>Writes keyframes as a recording text.</summary>
    public string Encode(List<string> frames)
    {
        string text = string.Join("^", frames.ToArray());
        byte[] compressed = CLZF2.Compress(Encoding.UTF8.GetBytes(text));
        string base64 = Convert.ToBase64String(compressed);
        return RecordVersion + base64 + "*" + base64.Length;
    }

    static string Id(int instanceId)
    {
        return Coding.To64Coding(instanceId, 2);
    }

    static int IdOf(Component unit)
    {
        if (unit == null)
        {
            return 0;
        }
        BattleUnit battleUnit = unit.GetComponent<BattleUnit>();
        return battleUnit != null ? battleUnit.InstanceId : 0;
    }

    /// <summary>Replaces every character a payload must not hold with a space.</summary>
    public static string SafeText(string text)
    {
        StringBuilder builder = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            builder.Append(UnsafeCharacters.IndexOf(c) >= 0 ? ' ' : c);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Writes a table as Lua text without unsafe characters: keys that are names as they are,
    /// keys 1..n in order as list entries, numbers rounded to whole numbers, texts through SafeText.
    /// Other keys cannot be written without brackets and are left out.
    /// </summary>
    public static string SafeLuaTable(XTable table)
    {
        StringBuilder builder = new StringBuilder();
        WriteTable(builder, table);
        return builder.ToString();
    }

    static void WriteTable(StringBuilder builder, XTable table)
    {
        builder.Append('{');
        bool first = true;
        List<string> keys = new List<string>(table.Keys);
        int index = 1;
        while (keys.Contains(index.ToString()))
        {
            WriteSeparator(builder, ref first);
            WriteValue(builder, table[index.ToString()]);
            keys.Remove(index.ToString());
            index++;
        }
        foreach (string key in keys)
        {
            object value = table[key];
            if (value == null || !IsName(key))
            {
                continue;
            }
            WriteSeparator(builder, ref first);
            builder.Append(key).Append('=');
            WriteValue(builder, value);
        }
        builder.Append('}');
    }

    static void WriteSeparator(StringBuilder builder, ref bool first)
    {
        if (!first)
        {
            builder.Append(',');
        }
        first = false;
    }

    static bool IsName(string key)
    {
        if (string.IsNullOrEmpty(key) || char.IsDigit(key[0]))
        {
            return false;
        }
        foreach (char c in key)
        {
            if (!(char.IsLetterOrDigit(c) || c == '_') || c > 127)
            {
                return false;
            }
        }
        return key != "true" && key != "false" && key != "nil";
    }

    static void WriteValue(StringBuilder builder, object value)
    {
        if (value is XTable)
        {
            WriteTable(builder, (XTable)value);
        }
        else if (value is string)
        {
            builder.Append('"').Append(SafeText((string)value).Replace("\"", "'")).Append('"');
        }
        else if (value is bool)
        {
            builder.Append((bool)value ? "true" : "false");
        }
        else if (value is Enum)
        {
            builder.Append(Convert.ToInt64(value));
        }
        else if (value is IConvertible)
        {
            builder.Append(Math.Round(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture)).ToString("0", System.Globalization.CultureInfo.InvariantCulture));
        }
        else
        {
            builder.Append("nil");
        }
    }

    // ---- One method per opcode, in BattlePlayer.Play's order.

    /// <summary>1: the battle type (one digit) and the defender's town as Lua text.</summary>
    public void Record_EnterBattle(EBattleType battleType, XTable townInfo)
    {
        Record('1', Coding.To64Coding((int)battleType, 1) + SafeLuaTable(townInfo != null ? townInfo : new XTable()));
    }

    /// <summary>2: a monster: level template, doubled health, stars, health percent, template, id, side, tech, skill, hero exp, depth.</summary>
    public void Record_CreateMonster(int levelTemplateId, bool doubleHealth, int star, int healthPercent, int monsterTemplateId, int instanceId,
        BattleUnitSide side, bool techEffects, bool monsterSkill, int heroExp, int posZ)
    {
        Record('2', Coding.To64Coding(levelTemplateId, 2) + (doubleHealth ? "1" : "0") + Coding.To64Coding(star, 1)
            + Coding.To64Coding(healthPercent, 2) + Coding.To64Coding(monsterTemplateId, 2) + Id(instanceId)
            + Coding.To64Coding((int)side, 1) + (techEffects ? "1" : "0") + (monsterSkill ? "1" : "0")
            + Coding.To64Coding(heroExp, 1) + Coding.To64Coding(posZ));
    }

    /// <summary>3: a magic: template, position in hundredths (4 digits each), side.</summary>
    public void Record_CreateMagic(int templateId, Vector2 position, int side)
    {
        Record('3', Coding.To64Coding(templateId, 2) + Coding.To64Coding((int)(position.x * 100f), 4)
            + Coding.To64Coding((int)(position.y * 100f), 4) + Coding.To64Coding(side, 1));
    }

    /// <summary>4: an attack: caster id, target id, attack template.</summary>
    public void Record_CreateAttack(AttackCaster attacker, AttackTarget target, AttackTemplate template)
    {
        Record('4', Id(IdOf(attacker)) + Id(IdOf(target)) + Coding.To64Coding(template != null ? template.TemplateID : 0, 2));
    }

    /// <summary>5: a move: unit id, target id (one digit), attack template.</summary>
    public void Record_StartMove(BattleUnit unit, int targetInstanceId, int attackTemplateId)
    {
        Record('5', Id(IdOf(unit)) + Coding.To64Coding(targetInstanceId, 1) + Coding.To64Coding(attackTemplateId));
    }

    /// <summary>6: a stop: unit id and its position in hundredths (3 digits each).</summary>
    public void Record_StopMove(BattleUnit unit, Vector3 position)
    {
        Record('6', Id(IdOf(unit)) + Coding.To64Coding((int)(position.x * 100f), 3)
            + Coding.To64Coding((int)(position.y * 100f), 3) + Coding.To64Coding((int)(position.z * 100f), 3));
    }

    /// <summary>7: damage taken, in whole points.</summary>
    public void Record_Damage(AttackTarget target, float damage)
    {
        Record('7', Id(IdOf(target)) + Coding.To64Coding(Mathf.RoundToInt(damage)));
    }

    /// <summary>8: a death, with its animation's place in AnimationStr (added there if new).</summary>
    public void Record_Death(AttackTarget target, string deathAct)
    {
        int start = AnimationStr.IndexOf(deathAct);
        if (start < 0 || start >= Coding.Base)
        {
            start = 0;
            deathAct = AnimationStr.Substring(0, 5);
        }
        Record('8', Id(IdOf(target)) + Coding.To64Coding(start, 1) + Coding.To64Coding(deathAct.Length));
    }

    /// <summary>9: a continuous ray turns to a new target.</summary>
    public void Record_RayHitChange(AttackTarget ray, AttackTarget target)
    {
        Record('9', Id(IdOf(ray)) + Id(IdOf(target)));
    }

    /// <summary>a: the fight is over.</summary>
    public void Record_EndDelay()
    {
        Record('a', string.Empty);
    }

    /// <summary>c: a hero casts its skill: hero type (2 digits), its id (1 digit).</summary>
    public void Record_HeroSkill(EHeroType heroType, int instanceId)
    {
        Record('c', Coding.To64Coding((int)heroType, 2) + Coding.To64Coding(instanceId, 1));
    }

    /// <summary>d: the targets of a missile skill.</summary>
    public void RecordMissileTargets(List<AttackTarget> targets)
    {
        Record('d', Ids(targets));
    }

    static string Ids(List<AttackTarget> targets)
    {
        StringBuilder builder = new StringBuilder();
        if (targets != null)
        {
            foreach (AttackTarget target in targets)
            {
                builder.Append(Id(IdOf(target)));
            }
        }
        return builder.ToString();
    }

    /// <summary>f/g: the attacker's or defender's passive skills, each as hero type and skill id.</summary>
    public void Record_BuffAdd(bool isAttack, int flag, List<KeyValuePair<EHeroType, int>> skills)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(Coding.To64Coding(flag, 1));
        foreach (KeyValuePair<EHeroType, int> skill in skills)
        {
            builder.Append(Coding.To64Coding((int)skill.Key, 2)).Append(Coding.To64Coding(skill.Value, 2));
        }
        Record(isAttack ? 'f' : 'g', builder.ToString());
    }

    /// <summary>i: a dragon attack: template, position, side, fire flag.</summary>
    public void Record_CreatDragon(int templateId, Vector2 position, int side, bool fireEffect)
    {
        Record('i', Coding.To64Coding(templateId, 2) + Coding.To64Coding((int)(position.x * 100f), 4)
            + Coding.To64Coding((int)(position.y * 100f), 4) + Coding.To64Coding(side, 1) + (fireEffect ? "1" : "0"));
    }

    /// <summary>j: a unit's health set outright.</summary>
    public void Record_ObjHealth(AttackTarget target, int health)
    {
        Record('j', Id(IdOf(target)) + Coding.To64Coding(health));
    }

    /// <summary>k/m: monster techs of the attacker or defender: monster type (1 digit) and tech (2).</summary>
    public void Record_MonsterTech(bool isAttack, Dictionary<EMonsterType, TechTemplate> techs)
    {
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<EMonsterType, TechTemplate> tech in techs)
        {
            builder.Append(Coding.To64Coding((int)tech.Key, 1)).Append(Coding.To64Coding(tech.Value.TemplateID, 2));
        }
        Record(isAttack ? 'k' : 'm', builder.ToString());
    }

    /// <summary>l: building techs: facility id and tech (2 digits each).</summary>
    public void Record_BuildingTech(Dictionary<int, TechTemplate> techs)
    {
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<int, TechTemplate> tech in techs)
        {
            builder.Append(Coding.To64Coding(tech.Key, 2)).Append(Coding.To64Coding(tech.Value.TemplateID, 2));
        }
        Record('l', builder.ToString());
    }

    /// <summary>n: a hero's shield shown (1) or hidden (0).</summary>
    public void Record_ShowHideShield(AttackTarget target, bool show)
    {
        Record('n', Id(IdOf(target)) + (show ? "1" : "0"));
    }

    /// <summary>o: a unit stunned by the tech of a facility.</summary>
    public void Record_Stun(AttackTarget target, int facilityId)
    {
        Record('o', Id(IdOf(target)) + Coding.To64Coding(facilityId));
    }
}
