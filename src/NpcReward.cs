using System;
using System.Collections.Generic;
using System.Text;
using SprotoType;
using UnityEngine;

/// <summary>
/// Currencies and items that a player gains or pays at once. Reward text is "id,count;id,count":
/// an id up to 10000 is an ECurrencyType, a larger one a ClientItemTemplate id. A resource item
/// (EItemType.Resource) counts as the currency its CSubTypeID names, so "10003,50" and "3,50" both
/// give 50 crystal; every other item is kept in mItems.
/// </summary>
public class NpcReward
{
    /// <summary>
    /// Ids above this are item ids, ids up to it currency types.
    /// </summary>
    private const int MaxCurrencyId = 10000;

    public int mGold;
    public int mMeat;
    public int mCrystal;
    public int mBoold_1;
    public int mBoold_2;
    public int mBoold_3;
    public int mBoold_4;
    public int mSpirit;
    public int mHeart;
    public int mHeroPiece;
    public int mPoint;
    public int mActivity_Point;
    public int mVip_Point;
    /// <summary>
    /// VIP time in seconds.
    /// </summary>
    public int mVip_Time;
    public int mSpeederBuilding_1;
    public int mSpeederBuilding_2;
    public int mSpeederBuilding_3;
    /// <summary>
    /// Experience for each hero that fought; not a currency, so Values() leaves it out.
    /// </summary>
    public int mHeroExp;

    /// <summary>
    /// Items other than resources, with their counts.
    /// </summary>
    public Dictionary<ClientItemTemplate, int> mItems = new Dictionary<ClientItemTemplate, int>();

    /// <summary>
    /// Currencies that have no field of their own, such as summon keys.
    /// </summary>
    private Dictionary<ECurrencyType, int> mOthers = new Dictionary<ECurrencyType, int>();

    public NpcReward()
    {
    }

    /// <summary>
    /// Reads reward text. Blank text gives an empty reward; a pair that is not two integers
    /// throws, and an unknown item id is logged and skipped.
    /// </summary>
    public NpcReward(string rewards)
    {
        if (string.IsNullOrEmpty(rewards))
        {
            return;
        }
        foreach (string pair in rewards.Split(';'))
        {
            if (pair.Trim().Length == 0)
            {
                continue;
            }
            string[] parts = pair.Split(',');
            Add(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()), false);
        }
    }

    /// <summary>
    /// Reads the gifts of a server message. With idWasItemId every type is an item id; otherwise a
    /// type up to 10000 is a currency, as in reward text.
    /// </summary>
    public NpcReward(List<common.GiftReward> gifts, bool idWasItemId)
    {
        if (gifts == null)
        {
            return;
        }
        foreach (common.GiftReward gift in gifts)
        {
            Add((int)gift.type, (int)gift.amount, idWasItemId);
        }
    }

    private void Add(int id, int count, bool idWasItemId)
    {
        if (!idWasItemId && id <= MaxCurrencyId)
        {
            AddCurrency((ECurrencyType)id, count);
            return;
        }
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(id);
        if (template == null)
        {
            Debug.LogWarning("NpcReward: unknown item " + id);
            return;
        }
        if (template.ItemType == EItemType.Resource)
        {
            AddCurrency((ECurrencyType)template.CSubTypeID, count);
            return;
        }
        AddItem(template, count);
    }

    private void AddItem(ClientItemTemplate template, int count)
    {
        if (mItems.ContainsKey(template))
        {
            mItems[template] += count;
        }
        else
        {
            mItems.Add(template, count);
        }
    }

    private void AddCurrency(ECurrencyType type, int count)
    {
        switch (type)
        {
            case ECurrencyType.Gold: mGold += count; break;
            case ECurrencyType.Meat: mMeat += count; break;
            case ECurrencyType.Crystal: mCrystal += count; break;
            case ECurrencyType.Blood1: mBoold_1 += count; break;
            case ECurrencyType.Blood2: mBoold_2 += count; break;
            case ECurrencyType.Blood3: mBoold_3 += count; break;
            case ECurrencyType.Blood4: mBoold_4 += count; break;
            case ECurrencyType.Spirit: mSpirit += count; break;
            case ECurrencyType.Heart: mHeart += count; break;
            case ECurrencyType.HeroPiece: mHeroPiece += count; break;
            case ECurrencyType.Point: mPoint += count; break;
            case ECurrencyType.Activity_Point: mActivity_Point += count; break;
            case ECurrencyType.VIP_Point: mVip_Point += count; break;
            case ECurrencyType.VIP_Times: mVip_Time += count; break;
            case ECurrencyType.SpeederBuilding1: mSpeederBuilding_1 += count; break;
            case ECurrencyType.SpeederBuilding2: mSpeederBuilding_2 += count; break;
            case ECurrencyType.SpeederBuilding3: mSpeederBuilding_3 += count; break;
            default:
                if (mOthers.ContainsKey(type))
                {
                    mOthers[type] += count;
                }
                else
                {
                    mOthers.Add(type, count);
                }
                break;
        }
    }

    /// <summary>
    /// Empties the reward, items included.
    /// </summary>
    public void Clear()
    {
        mGold = 0;
        mMeat = 0;
        mCrystal = 0;
        mBoold_1 = 0;
        mBoold_2 = 0;
        mBoold_3 = 0;
        mBoold_4 = 0;
        mSpirit = 0;
        mHeart = 0;
        mHeroPiece = 0;
        mPoint = 0;
        mActivity_Point = 0;
        mVip_Point = 0;
        mVip_Time = 0;
        mSpeederBuilding_1 = 0;
        mSpeederBuilding_2 = 0;
        mSpeederBuilding_3 = 0;
        mItems.Clear();
        mOthers.Clear();
    }

    /// <summary>
    /// Adds every currency and item of another reward to this one; a null reward adds nothing.
    /// </summary>
    public void AddReward(NpcReward reward)
    {
        if (reward == null)
        {
            return;
        }
        foreach (KeyValuePair<ECurrencyType, int> pair in reward.Values())
        {
            AddCurrency(pair.Key, pair.Value);
        }
        foreach (KeyValuePair<ClientItemTemplate, int> pair in reward.mItems)
        {
            AddItem(pair.Key, pair.Value);
        }
    }

    /// <summary>
    /// A new table of every currency whose amount is not 0; items are left out.
    /// </summary>
    public Dictionary<ECurrencyType, int> Values()
    {
        Dictionary<ECurrencyType, int> values = new Dictionary<ECurrencyType, int>();
        AddValue(values, ECurrencyType.Gold, mGold);
        AddValue(values, ECurrencyType.Meat, mMeat);
        AddValue(values, ECurrencyType.Crystal, mCrystal);
        AddValue(values, ECurrencyType.Blood1, mBoold_1);
        AddValue(values, ECurrencyType.Blood2, mBoold_2);
        AddValue(values, ECurrencyType.Blood3, mBoold_3);
        AddValue(values, ECurrencyType.Blood4, mBoold_4);
        AddValue(values, ECurrencyType.Spirit, mSpirit);
        AddValue(values, ECurrencyType.Heart, mHeart);
        AddValue(values, ECurrencyType.HeroPiece, mHeroPiece);
        AddValue(values, ECurrencyType.Point, mPoint);
        AddValue(values, ECurrencyType.Activity_Point, mActivity_Point);
        AddValue(values, ECurrencyType.VIP_Point, mVip_Point);
        AddValue(values, ECurrencyType.VIP_Times, mVip_Time);
        AddValue(values, ECurrencyType.SpeederBuilding1, mSpeederBuilding_1);
        AddValue(values, ECurrencyType.SpeederBuilding2, mSpeederBuilding_2);
        AddValue(values, ECurrencyType.SpeederBuilding3, mSpeederBuilding_3);
        foreach (KeyValuePair<ECurrencyType, int> pair in mOthers)
        {
            AddValue(values, pair.Key, pair.Value);
        }
        return values;
    }

    private static void AddValue(Dictionary<ECurrencyType, int> values, ECurrencyType type, int count)
    {
        if (count != 0)
        {
            values.Add(type, count);
        }
    }

    /// <summary>
    /// The reward as server gifts: each currency with its ECurrencyType as the type, then each item
    /// with its item id, so that NpcReward(gifts, false) reads it back.
    /// </summary>
    public List<common.GiftReward> GetGiftRewards()
    {
        List<common.GiftReward> gifts = new List<common.GiftReward>();
        foreach (KeyValuePair<ECurrencyType, int> pair in Values())
        {
            common.GiftReward gift = new common.GiftReward();
            gift.type = (int)pair.Key;
            gift.amount = pair.Value;
            gifts.Add(gift);
        }
        foreach (KeyValuePair<ClientItemTemplate, int> pair in mItems)
        {
            common.GiftReward gift = new common.GiftReward();
            gift.type = pair.Key.TemplateID;
            gift.amount = pair.Value;
            gifts.Add(gift);
        }
        return gifts;
    }

    /// <summary>
    /// The reward as reward text, currencies by type and then items by id.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<ECurrencyType, int> pair in Values())
        {
            if (sb.Length > 0)
            {
                sb.Append(';');
            }
            sb.Append((int)pair.Key).Append(',').Append(pair.Value);
        }
        foreach (KeyValuePair<ClientItemTemplate, int> pair in mItems)
        {
            if (sb.Length > 0)
            {
                sb.Append(';');
            }
            sb.Append(pair.Key.TemplateID).Append(',').Append(pair.Value);
        }
        return sb.ToString();
    }
}
