/*
 * Tracks a time-limited gift pack tied to palace level. Load copies status, id and times from the
 * player's personal data. Init then either keeps a still-valid pack or asks the server for a new
 * one that matches the current palace level. LevelUp requests a new pack whenever the new level
 * has a matching template. CreateNewLevelPackage sends the refresh request and sets the local
 * times at once, without waiting for a reply.
 */
using Sproto;
using SprotoType;
using UnityEngine;
using UnityEngine.UI;

public class LevelPackage
{
    private int mVpId;                            // vp礼包id
    private int mStartTime;                       // 开始时间
    public int mEndTime;                         // 结束时间
    private bool mValid;                           // 是否有效

    private bool mOpen;                            // 活动是否开启
    private PayTemplate mPayTemplate;

    int palaceLv
    {
        get
        {
            return GameApp.GameWorld.PlayerTown.PalaceLevel;
        }
    }

    /// <summary>
    /// 该礼包是否有效
    /// </summary>
    public bool IsPackageValid
    {
        get { return mOpen && mValid && mEndTime > GameApp.GameSystemTime; }
    }

    public void SetInValid()
    {
        mValid = false;
    }

    public int TimeLeft
    {
        get
        {
            return mEndTime - GameApp.GameSystemTime;
        }
    }

    public PayTemplate PayTemplate
    {
        get
        {
            return mPayTemplate;
        }
    }

    public void Load(town.Personal info)
    {
        // Any non-zero status opens the feature, while validity needs the flag to be exactly 1.
        mOpen = info.pay_vp_status == 0 ? false : true;
        mVpId = (int)info.pay_vp_level_id;
        mStartTime = (int)info.pay_vp_level_start;
        mEndTime = (int)info.pay_vp_level_end;
        mValid = info.pay_vp_level_vaild == 1 ? true : false;
    }

    /// <summary>
    /// 一开始为默认礼包
    /// </summary>
    public void Init()
    {
        if (!mOpen)
        {
            Debug.Log("LevelPackage is Closed");
            return;
        }

        // A stored pack whose template has ProductType 4 is marked invalid, so the branch below
        // looks for a replacement.
        if (mValid)
        {
            var template = PayTemplate.GetTemplate(mVpId);
            if (template != null && template.ProductType == 4)
                mValid = false;
        }

        if (!IsPackageValid)
        {
            var payTemplate = GetPayTemplate(palaceLv);
            // If there is no template for this level, or it is the one already shown, everything
            // stays as loaded and mPayTemplate stays unset.
            if (payTemplate == null || payTemplate.TemplateID == mVpId)
            {
                if (payTemplate != null)
                    Debug.Log("LevelPackage is showed Already");
                return;
            }

            CreateNewLevelPackage(payTemplate);
        }
        else
        {
            mPayTemplate = PayTemplate.GetTemplate(mVpId);
        }
    }

    public void LevelUp()
    {
        if (!mOpen)
        {
            return;
        }

        var payTemplate = GetPayTemplate(palaceLv);

        if (payTemplate == null)
        {
            return;
        }

        // Unlike Init, this path does not compare against the current pack id.
        CreateNewLevelPackage(payTemplate);
    }

    private void CreateNewLevelPackage(PayTemplate payTemplate)
    {
        RefeshVp.request param = new RefeshVp.request()
        {
            pay_tid = payTemplate.TemplateID,
            pay_vp_type = (int)EActivityType.PAY_VP_LEVEL,
        };

        GameApp.SendToServer(param, (int)EServerMsgId.LC_REFRESH_LEVEL_VP);

        mVpId = payTemplate.TemplateID;
        mStartTime = GameApp.GameSystemTime;
        // The end time is set locally: a start of 1000 with VPLifeTime 3600 gives 4600.
        mEndTime = payTemplate.VPLifeTime + mStartTime;
        mValid = true;
        mPayTemplate = payTemplate;
    }

    private PayTemplate GetPayTemplate(int lv)
    {
        foreach (var item in PayTemplate.msTemplates.Values)
        {
            // Only an exact TriggerLv match counts, so palace levels without a template return
            // null; among several matches, the first one enumerated is returned.
            if (item.ProductType == 5 && item.TriggerLv == lv &&
                item.PurchaseType == (int)CommonSettings.ServerType)
                return item;
        }
        return null;
    }
}
