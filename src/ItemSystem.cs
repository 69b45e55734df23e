using System.Collections.Generic;

/// <summary>
/// The player's items: consumables by item id, and the currencies held as items (summon keys,
/// hero experience potions, white iron). Other currencies go to the player's town.
/// </summary>
public class ItemSystem : KernelSystem
{
    private Dictionary<int, int> mItems = new Dictionary<int, int>();
    private Dictionary<ECurrencyType, int> mResources = new Dictionary<ECurrencyType, int>();

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    public Dictionary<int, int> Items
    {
        get { return mItems; }
    }

    /// <summary>
    /// True for the currencies this system holds rather than the town.
    /// </summary>
    public static bool IsItemResource(ECurrencyType currencyType)
    {
        switch (currencyType)
        {
            case ECurrencyType.SummonKey_1:
            case ECurrencyType.SummonKey_2:
            case ECurrencyType.SummonKey_3:
            case ECurrencyType.HeroExpPotion_1:
            case ECurrencyType.HeroExpPotion_2:
            case ECurrencyType.HeroExpPotion_3:
            case ECurrencyType.WhiteIronMineral:
            case ECurrencyType.WhiteIronIngot:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Adds a currency: the item-held ones here, the others to the player's town.
    /// </summary>
    public void AddResource(ECurrencyType currencyType, int number)
    {
        if (number <= 0)
        {
            return;
        }
        if (IsItemResource(currencyType))
        {
            mResources[currencyType] = GetResource(currencyType) + number;
        }
        else if (GameApp.GameWorld.PlayerTown != null)
        {
            GameApp.GameWorld.PlayerTown.AddResources(currencyType, number);
        }
    }

    public int GetResource(ECurrencyType currencyType)
    {
        int number = 0;
        mResources.TryGetValue(currencyType, out number);
        return number;
    }

    public int GetItemCount(int itemId)
    {
        int number = 0;
        mItems.TryGetValue(itemId, out number);
        return number;
    }

    /// <summary>
    /// Adds an item by its ClientItemTemplate id: a resource item adds its currency, a hero item
    /// its hero, a consumable is kept. An id that is no item is taken as a currency type.
    /// </summary>
    public void AddItem(int itemId, int count, bool isTips)
    {
        if (count <= 0)
        {
            return;
        }
        Town town = GameApp.GameWorld.PlayerTown;
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemId);
        if (template == null)
        {
            ECurrencyType currencyType = (ECurrencyType)itemId;
            if (IsItemResource(currencyType))
            {
                AddResource(currencyType, count);
            }
            else if (town != null)
            {
                town.AddResources(currencyType, count, isTips);
            }
            return;
        }
        switch (template.ItemType)
        {
            case EItemType.Resource:
                if (IsItemResource((ECurrencyType)template.CSubTypeID))
                {
                    AddResource((ECurrencyType)template.CSubTypeID, count);
                }
                else if (town != null)
                {
                    town.AddResources((ECurrencyType)template.CSubTypeID, count, isTips);
                }
                break;
            case EItemType.Hero:
                if (town != null)
                {
                    town.AddHero(GetHeroTemplateId(itemId, 1));
                }
                break;
            default:
                mItems[itemId] = GetItemCount(itemId) + count;
                break;
        }
    }

    /// <summary>
    /// The currency a resource item stands for.
    /// </summary>
    public ECurrencyType GetCurrencyType(int itemId)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemId);
        return template != null ? (ECurrencyType)template.CSubTypeID : (ECurrencyType)itemId;
    }

    /// <summary>
    /// The hero template, at the level, of a hero item; null when there is none.
    /// </summary>
    public MonsterTemplate GetHeroTemplateId(int itemId, int level)
    {
        ClientItemTemplate template = ClientItemTemplate.GetTemplate(itemId);
        if (template == null)
        {
            return null;
        }
        Dictionary<int, MonsterTemplate> levels;
        MonsterTemplate hero = null;
        if (MonsterTemplate.HeroDic.TryGetValue((EHeroType)template.CSubTypeID, out levels))
        {
            levels.TryGetValue(level, out hero);
        }
        return hero;
    }

    /// <summary>
    /// The resource item of a currency; null when the config has none.
    /// </summary>
    public ClientItemTemplate GetResourceTemplate(ECurrencyType currencyType)
    {
        foreach (ClientItemTemplate template in ClientItemTemplate.msTemplates.Values)
        {
            if (template.ItemType == EItemType.Resource && template.CSubTypeID == (int)currencyType)
            {
                return template;
            }
        }
        return null;
    }
}
