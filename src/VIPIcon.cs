/*
 * Fills one VIP level card and greys it out when that level is not the player's current VIP level.
 * InitIcon loads the VIPTemplate for Level and sets the level name. It shows each buff line only
 * when its value is positive, sets the daily reward line, and collects the sprites under the info
 * lines. UpdateIcon relies on the template and sprite list that InitIcon builds, so InitIcon must
 * run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPIcon : MonoBehaviour {

    /// <summary>
    /// VIP level whose template this card shows; set before InitIcon.
    /// </summary>
    public int Level;
    public UILocalize LocalizeLevel;
    public UILocalize LocalizeInfo1;
    public UILocalize LocalizeInfo2;
    public UILocalize LocalizeInfo3;
    public UILocalize LocalizeInfo4;
    public UILocalize LocalizeInfo5;


    private VIPTemplate mTemplate;
    /// <summary>
    /// Sprites under the info lines, switched between grey and normal atlases together with the
    /// card's own sprite.
    /// </summary>
    private List<UISprite> mSprites= new List<UISprite>();
    void Start()
    {

    }

    public void InitIcon()
    {
        mTemplate = VIPTemplate.GetTemplate(Level);

        // 设置等级后缀
        LocalizeLevel.SetKey(mTemplate.VIPNameKey, mTemplate.VIPNameParam);
      
       // Each buff line shows its value only when it is greater than zero. Otherwise the whole
       // line object is hidden.
       if (mTemplate.PlayerBuffTemplate.ResourceAddition > 0)
       {
           LocalizeInfo1.SetKey("VIPInfo1", mTemplate.PlayerBuffTemplate.ResourceAddition.ToString());
       }
       else
       {
           LocalizeInfo1.gameObject.SetActive(false);
       }

       if (mTemplate.PlayerBuffTemplate.TimeCostDiscount> 0)
       {
           LocalizeInfo2.SetKey("VIPInfo2", mTemplate.PlayerBuffTemplate.TimeCostDiscount.ToString());
       }
       else
       {
           LocalizeInfo2.gameObject.SetActive(false);
       }

       if (mTemplate.PlayerBuffTemplate.HeroExpAddCount > 0)
       {
           LocalizeInfo3.SetKey("VIPInfo3", mTemplate.PlayerBuffTemplate.HeroExpAddCount.ToString());
       }
       else
       {
           LocalizeInfo3.gameObject.SetActive(false);
       }

       if (mTemplate.PlayerBuffTemplate.MonsterBuildAddition > 0)
       {
           LocalizeInfo4.SetKey("VIPInfo4", mTemplate.PlayerBuffTemplate.MonsterBuildAddition.ToString());
       }
       else
       {
           LocalizeInfo4.gameObject.SetActive(false);
       }

       // The config function's result is unboxed as a double, so it must return a boxed double. It
       // is then truncated for display, so 12.7 shows as "12".
       double dailyReward = (double)GameApp.InvokeFunction(EClientConfig_FuncName.VIPDailyRewards.ToString(), Level);
       LocalizeInfo5.SetKey("VIP_DailyReward", ((int)dailyReward).ToString());

       // GetComponentsInChildren skips inactive objects by default, so a hidden info line adds no
       // sprites.
       mSprites.AddRange(LocalizeInfo1.GetComponentsInChildren<UISprite>());
       mSprites.AddRange(LocalizeInfo2.GetComponentsInChildren<UISprite>());
       mSprites.AddRange(LocalizeInfo3.GetComponentsInChildren<UISprite>());
       mSprites.AddRange(LocalizeInfo4.GetComponentsInChildren<UISprite>());
       mSprites.AddRange(LocalizeInfo5.GetComponentsInChildren<UISprite>());
    }

    public void UpdateIcon()
    {
        UISprite sprite = GetComponent<UISprite>();

         // Any level other than the player's current VIP level is greyed, both below and above it.
         if (mTemplate.VIPLevel != GameApp.GameWorld.PlayerTown.VIPLevel)
         {
             sprite.atlas = GameGui.AtlasToGray(sprite.atlas);
             foreach(UISprite sp in mSprites)
             {
                 sp.atlas = GameGui.AtlasToGray(sp.atlas);
             }
         }
         else
         {
             sprite.atlas = GameGui.AtlasBack(sprite.atlas);
             foreach (UISprite sp in mSprites)
             {
                 sp.atlas = GameGui.AtlasBack(sp.atlas);
             }
         }
    }
}
