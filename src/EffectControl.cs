using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates battle effects from Effect/Prefabs and keeps them so DestoryEffectPrefabs can clear
/// them all when the battle ends.
/// </summary>
public class EffectControl
{
    static EffectControl msInstance;

    List<GameObject> mEffects = new List<GameObject>();
    Dictionary<string, GameObject> mBigEffects = new Dictionary<string, GameObject>();

    /// <summary>Large effects loaded before a battle so their first use does not stall.</summary>
    static readonly string[] BigEffects = new string[] { "Lawafx3", "TeddyBullethit1" };

    public static EffectControl Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new EffectControl();
            }
            return msInstance;
        }
    }

    public List<GameObject> Effects
    {
        get
        {
            mEffects.RemoveAll(e => e == null);
            return mEffects;
        }
    }

    GameObject Load(string effectName)
    {
        GameObject prefab = Resources.Load<GameObject>("Effect/Prefabs/" + effectName);
        GameObject effect = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject(effectName);
        effect.name = effectName;
        effect.SetActive(true);
        mEffects.Add(effect);
        return effect;
    }

    public GameObject CreatNormalEffect(string effectName)
    {
        return Load(effectName);
    }

    /// <summary>An effect shown at no set place; isLoop false makes it remove itself after a while.</summary>
    public GameObject CreatNormalEffect(string effectName, bool isLoop)
    {
        GameObject effect = Load(effectName);
        if (!isLoop)
        {
            effect.AddComponent<EffectPrefab>().LifeTime = 2f;
        }
        return effect;
    }

    public GameObject CreatNormalEffect(string effectName, Vector3 position, bool isLoop)
    {
        GameObject effect = CreatNormalEffect(effectName, isLoop);
        effect.transform.position = position;
        return effect;
    }

    /// <summary>An effect that follows a unit while it plays.</summary>
    public GameObject CreatSpecialEffect(EEffectType type, string effectName, Vector3 position, BattleUnit unit)
    {
        GameObject effect = CreatNormalEffect(effectName, position, false);
        if (unit != null)
        {
            effect.transform.parent = unit.transform;
        }
        return effect;
    }

    public void PreCreatBigEffect()
    {
        foreach (string effectName in BigEffects)
        {
            if (!mBigEffects.ContainsKey(effectName) || mBigEffects[effectName] == null)
            {
                GameObject effect = Load(effectName);
                effect.SetActive(false);
                mBigEffects[effectName] = effect;
            }
        }
    }

    /// <summary>Destroys every effect created since the last call.</summary>
    public void DestoryEffectPrefabs()
    {
        foreach (GameObject effect in mEffects)
        {
            if (effect != null)
            {
                Object.Destroy(effect);
            }
        }
        mEffects.Clear();
        mBigEffects.Clear();
    }
}
