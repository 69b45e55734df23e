using UnityEngine;

/// <summary>
/// Hero summoning: asks the server for the player's summon keys and opens the summon panel with
/// them; a summon spends one key of its kind and the server answers the hero it gave.
/// </summary>
public class HeroSystem : KernelSystem
{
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

    /// <summary>
    /// Asks the server for the keys the player holds; its answer opens the summon panel with them.
    /// </summary>
    public void QuerySummonAnimationInfo()
    {
        SprotoType.SummonHero.request request = new SprotoType.SummonHero.request();
        request.key_type = 0;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_SUMMON_HERO);
    }

    /// <summary>
    /// Spends one key of the kind (SummonKey_1..3) and asks the server for a hero; refused, spending
    /// nothing, when the player holds no key of that kind.
    /// </summary>
    public bool Summon(ECurrencyType keyType)
    {
        if (!GameApp.ItemSystem.ReductResource(keyType, 1))
        {
            return false;
        }
        SprotoType.SummonHero.request request = new SprotoType.SummonHero.request();
        request.key_type = keyType - ECurrencyType.SummonKey_1 + 1;
        GameApp.SendToServer(request, (int)EServerMsgId.LC_SUMMON_HERO);
        return true;
    }

    /// <summary>
    /// The server's answer: the keys it counts, and the hero summoned, who joins the town and is
    /// shown on the summon panel; with no hero and no error, the summon panel opens.
    /// </summary>
    public void OnSC_SummonHero(Sproto.SprotoTypeBase body)
    {
        SprotoType.SummonHero.response response = body as SprotoType.SummonHero.response;
        if (response == null)
        {
            return;
        }
        if (response.keys != null)
        {
            for (int i = 0; i < response.keys.Count && i < 3; i++)
            {
                ECurrencyType keyType = ECurrencyType.SummonKey_1 + i;
                int held = GameApp.ItemSystem.GetResource(keyType);
                GameApp.ItemSystem.AddResource(keyType, (int)response.keys[i] - held);
                GameApp.ItemSystem.ReductResource(keyType, held - (int)response.keys[i]);
            }
        }
        if (response.errcode != 0)
        {
            Debug.Log("SummonHero refused: " + response.errcode);
            return;
        }
        if (response.hero_type == 0)
        {
            XTable table = new XTable();
            table["SummonKey_1"] = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_1);
            table["SummonKey_2"] = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_2);
            table["SummonKey_3"] = GameApp.ItemSystem.GetResource(ECurrencyType.SummonKey_3);
            GameApp.GameGui.OpenUI(EUiPanel.HeroSummon, table);
            return;
        }
        Hero hero = null;
        System.Collections.Generic.Dictionary<int, MonsterTemplate> levels;
        if (MonsterTemplate.HeroDic.TryGetValue((EHeroType)response.hero_type, out levels) && levels.ContainsKey(1))
        {
            hero = GameApp.GameWorld.PlayerTown.AddHero(levels[1]);
        }
        HeroSummonController summon = GameApp.GameGui.GetUI(EUiPanel.HeroSummon) as HeroSummonController;
        if (hero != null && summon != null)
        {
            summon.ShowHero(hero);
        }
    }
}
