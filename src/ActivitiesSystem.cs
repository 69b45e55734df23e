/*
 * Runs client-side activity features: rewarded social sharing, a timed promotional pay package,
 * server bulletins with their images and progress, and buff factors pushed by the server.
 * ActivitiesSystem holds the pay-package state. InitGiftPackage fills that state from a server
 * list of ints. LoadGiftPackage then either picks a new package from a pool string or restores the
 * stored one. Purchases and validity checks later switch it off. Reading mPayPackageTimeLeft also
 * ends an expired package and clears the saved first-pay popup flag. OnSC_InitNotice rebuilds
 * ActivityInfo and starts image downloads that fill textures on matching notices, and
 * OnSC_QueryTencentActivity rebuilds each notice's Progress. ActivityBuff stores factor values and
 * confirms each change back to the server by session id.
 */
using UnityEngine;
using Sproto;
using SprotoType;
using System.Collections.Generic;

public class ActivitiesSystem : KernelSystem
{
    /// <summary>
    /// Set from info[0] == 1, or forced true by SetGiftPackage; LoadGiftPackage does nothing with
    /// packages unless it is true.
    /// </summary>
    private bool mIsOpenGiftPackage;
    /// <summary>
    /// Chooses the LoadGiftPackage path: false builds a new package pool, true restores the package
    /// whose id the server stored.
    /// </summary>
    private bool mIsEffectiveGiftPackage;

    /// <summary>
    /// mUSL and mUPC come from info[1] and info[2]. In this class they are only passed to the
    /// CreateVPPool call, and USL exposes mUSL read-only.
    /// </summary>
    private int mUSL;
    private int mUPC;

    private bool pmPayPackageActive;
    /// <summary>
    /// Plain wrapper over the backing field. It is cleared by expiry, failed rule checks and
    /// purchases, and it is set only when a package is picked or restored.
    /// </summary>
    public bool mPayPackageActive
    {
        get { return pmPayPackageActive; }
        set { pmPayPackageActive = value; }
    }
    /// <summary>
    /// Compared by reference in the PurchaseComplete overloads to tell whether the bought template
    /// is the current promotion.
    /// </summary>
    public PayTemplate mPayPackageTemplate;
    private int mPayPackageTemplateId;
    /// <summary>
    /// Measured in GameSystemTime. It is set to the current time when a package is picked, or taken
    /// from info[5] when one is restored, so a restored package keeps counting from its original
    /// start.
    /// </summary>
    private int mPayPackageStartTime;
    /// <summary>
    /// Comes from info[6] and is only passed to the pool function in LoadGiftPackage.
    /// </summary>
    private int mPayPackageUneffectiveTime;
    /// <summary>
    /// This getter has side effects. Example: VPLifeTime 3600, start 1000, now 4000 gives 3600 -
    /// 3000 = 600. At now 4600 the result is 0, so the package is deactivated and the saved
    /// IsPopFirstPay flag is reset and written to disk. Values below zero are returned unchanged.
    /// </summary>
    public int mPayPackageTimeLeft
    {
        get 
        {
            if (!mPayPackageActive)
            {
                return 0;
            }
            // An active flag without a template is treated as expired, but the saved popup flag is
            // left alone.
            if (mPayPackageTemplate == null)
            {
                mPayPackageActive = false;
                return 0; 
            }
            int timeLeft = mPayPackageTemplate.VPLifeTime - (GameApp.GameSystemTime - mPayPackageStartTime);
            if (timeLeft <= 0)
            {
                mPayPackageActive = false;
                LocalSaved.Instance.IsPopFirstPay = 0;
                LocalSaved.Instance.SavedFile();
            }
            return timeLeft;
        }
    }
    /// <summary>
    /// These sub-managers are created along with the system and are reached through its public
    /// fields.
    /// </summary>
    public PayManager PayManager = new PayManager();
    public CastleIntrude CastleIntrude = new CastleIntrude();
    public ChallengeJim ChallengeJim = new ChallengeJim();
    public SamHeroTreasure SamHeroTreasure = new SamHeroTreasure();
    public ChallengeWorldBoss ChallengeWorldBoss = new ChallengeWorldBoss();
    public ActivityBuff ActivityBuff = new ActivityBuff();
    public LevelPackage LevelPackage = new LevelPackage();
    /// <summary>
    /// Counts PVP-battle shares that still pay crystal. OnShareSuccess decrements it only when a
    /// PVP share is rewarded.
    /// </summary>
    public int SharePVPBattle = 0;
    public int SharePVEMaxId = 0;
    /// <summary>
    /// Total shares left. Share refuses to run at zero or below, and every successful share lowers
    /// it, whether or not it paid a reward.
    /// </summary>
    public int ShareMaxCount;

    public int USL
    {
        get { return mUSL; }
    }

    public bool Init()
    {
        return true;
    }

    public ActivityInfo ActivityInfo;
    /// <summary>
    /// Starts at 0, so the first Update only subtracts, and the refresh runs on the first call
    /// after the value drops below zero.
    /// </summary>
    float welfare_refresh_timeleft = 0;
    /// <summary>
    /// Example: calls with elapsed 0.1 go 0 to -0.1, then the next call refreshes and sets 5. About
    /// 51 more calls of 0.1 are needed before the next refresh.
    /// </summary>
    public void Update(float elapsed)
    {
        if (welfare_refresh_timeleft < 0)
        {
            WelfareManager.Ins.Update();
            welfare_refresh_timeleft = 5f;
        }
        else
        {
            welfare_refresh_timeleft -= elapsed;
        }
    }

    public void Quit()
    {
    }

    /// <summary>
    /// The route depends on the channel. Self-run channels post through FBController and reward
    /// only on a reported success. The two listed Android channels hand the text to ThridManager
    /// and give no reward or callback. Every other channel counts as an immediate success.
    /// </summary>
    public void Share(EShareType shareType,string typeId, System.Action<bool> action, params object[] args)
    {
        // With no shares left, only a message is shown and action is never invoked.
        if (ShareMaxCount <= 0)
        {
            if (CommonSettings.IsKakaoChannel)
            {
                XTable param = new XTable();
                param["Key"] = "Kakao_Post_Tip";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton,param );
            }
            else
            {
                GameApp.GameGui.AddTips(ETipsType.ShareMaxCount);
            }
            return;
        }

        // The template is looked up by the integer value of the share type and supplies the title
        // key, content key, photo path and crystal amount.
        SocialShareTemplate template = SocialShareTemplate.GetTemplate((int)shareType);

        //自研通道 分享到 facebook
        if (CommonSettings.ServerType == EChannelType.Self_Android || CommonSettings.ServerType == EChannelType.Self_Ios)
        {      
            // 未登陆 facebook 使用本地化 提示文本
            if (!FBController.isLogin)
            {
                XTable param = new XTable();
                param["Msg"] = "Login_FB_first";
                GameApp.GameGui.OpenUI(EUiPanel.WindowOneButton,param );
                return;
            }

            string title = Localization.Get(template.TitleKey);
            string des = Localization.Get(template.ContentKey);
            // The extra args fill the placeholders in the localized content text.
            des = new System.Text.StringBuilder().AppendFormat(des, args).ToString();

            string caption = Localization.Get("Caption");

            string imageUrl = CommonSettings.ShareImgUrl + template.Photo;
            // typeId fills a placeholder in the image path. Example: if Photo contains {0} and
            // typeId is "7", the URL ends with 7 in its place.
            imageUrl = new System.Text.StringBuilder().AppendFormat(imageUrl, typeId).ToString();
            // The reward is granted only on success, while action always receives the result,
            // including false.
            FBController.Share(title, des, caption, imageUrl, (result) =>
            {
                if (result)
                {
                    OnShareSuccess(shareType, template);
                }
                if (action != null)
                {
                    action(result);
                }
            });
        }
        else if (CommonSettings.ServerType == EChannelType.WXHZ_Android || CommonSettings.ServerType == EChannelType.DTYX_Android)
        {
            string title = Localization.Get(template.TitleKey);
            string des = Localization.Get(template.ContentKey);
            // This branch calls neither OnShareSuccess nor action, so a caller waiting on action
            // gets no answer here.
            ThridManager.Ins.shareToFriend(title, string.Format(des, args));
        }
        else
        {
            // No external share happens on these channels; the reward and callback run at once.
            OnShareSuccess(shareType, template);
            if (action != null)
            {
                action(true);
            }
        }
    }

    /// <summary>
    /// Uses up one share, then pays crystal unless this is a PVP share with no PVP allowance left.
    /// Example: with SharePVPBattle 1, the first PVP share pays and the second pays nothing but
    /// still lowers ShareMaxCount.
    /// </summary>
    void OnShareSuccess(EShareType shareType, SocialShareTemplate template)
    {
       
        ShareMaxCount--;

        int shareId = template.TemplateID;
        int crystal = 0;
        if (shareType ==  EShareType.PVPBattle)
        {
            if (GameApp.ActivitiesSystem.SharePVPBattle > 0)
            {
                crystal = template.Crystal;
                GameApp.ActivitiesSystem.SharePVPBattle--;
            }
        }
        else
        {
            crystal = template.Crystal;
        }
      
        if (crystal != 0)
        {
            // Crystal is granted locally before the request is built, so the checksum generated
            // below covers the updated resource totals.
            GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, template.Crystal,true,"facebook_share");
    
            GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_SOCIALSHARE,(int)shareType);
            //向服务器请求结算
            SprotoType.Share.request request = new SprotoType.Share.request();
            List<SprotoType.common.GiftReward> gifts = new List<SprotoType.common.GiftReward>();     //礼包奖励物品
            SprotoType.common.GiftReward rs = new SprotoType.common.GiftReward();        //水晶奖励
            rs.type = 2;
            rs.amount = template.Crystal;

            gifts.Add(rs);

            request.gifts = gifts;            //礼包非道具
            request.share_type = (int)shareType;
            // The checksum is taken after AddResources, so it reflects the crystal just granted.
            request.checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum();
            request.op_id = GameWorld.NetOpId;
            GameApp.SendToServer(request, (int)ECaslteProtoID.PT_CS_REWARD_SHARE);
        }
    }

    #region // 促销礼包 --------------------------------
    /// <summary>
    /// 初始化活动礼包
    /// </summary>
    /// <param name="info"></param>
    public void InitGiftPackage(List<int> info)
    {
        // Expects at least seven entries in this fixed order; a shorter list throws an
        // out-of-range exception. Active is reset so that LoadGiftPackage alone decides whether a
        // package shows.
        mIsOpenGiftPackage = info[0] == 1;
        mUSL = info[1];
        mUPC = info[2];
        mIsEffectiveGiftPackage = info[3] == 1;
        mPayPackageTemplateId = info[4];
        mPayPackageStartTime = info[5];
        mPayPackageUneffectiveTime = info[6];
        mPayPackageActive = false;
    }

    /// <summary>
    /// 载入活动礼包
    /// </summary>
    public void LoadGiftPackage()
    {
        // Call after InitGiftPackage, because it relies on the flags, ids and times set there.
        if (mIsOpenGiftPackage)
        {
            if (!mIsEffectiveGiftPackage)
            {
                // Calls a client-config function by name and casts its result to a comma-separated
                // string of package ids. An empty string means nothing is offered.
                string packages = (string)GameApp.InvokeFunction(EClientConfig_FuncName.CreateVPPool.ToString(),
                        mUSL, mUPC, mPayPackageUneffectiveTime,GameApp.GameSystemTime,GameApp.GameWorld.PlayerTown.PalaceLevel);
                Debug.Log("packages:" + packages);
                if (packages.Length > 0)
                {
                    // The first id, in listed order, that exists in PackageList and passes
                    // CheckPackageActive wins, and the rest are ignored. Empty entries, as in
                    // "a,,b", are skipped.
                    string[] packageIds = packages.Split(',');
                    foreach (string packageId in packageIds)
                    {
                        if (packageId.Length > 0)
                        {
                            if (PayTemplate.PackageList.ContainsKey(packageId))
                            {
                                PayTemplate template = PayTemplate.PackageList[packageId];                                
                                if (CheckPackageActive(template))
                                {
                                    mPayPackageTemplate = template;
                                    mPayPackageTemplateId = template.TemplateID;
                                    mPayPackageStartTime = GameApp.GameSystemTime;
                                    mPayPackageActive = true;
                                    // Reports the chosen template to the server so that later
                                    // logins can restore it on the effective path.
                                    SetPayGiftPackage();
                                    break;
                                }
                              
                            }
                        }
                    }
                }
            }
            else
            {
                
                // Restore path: the stored id is resolved again, and mPayPackageStartTime keeps
                // the value from info[5].
                mPayPackageTemplate = PayTemplate.GetTemplate(mPayPackageTemplateId);
                if (CheckPackageActive(mPayPackageTemplate))
                {
                    
                    mPayPackageActive = true;
                    // The value is thrown away; reading the getter only deactivates an expired
                    // package before the check below.
                    int time = mPayPackageTimeLeft;
                }
            }
        }
        

        if (mPayPackageActive)
        {
            if (mPayPackageTimeLeft > 0)
            {
				// The popup needs no NG flow running and a palace level of at least 3. Its
				// template id is saved as IsPopFirstPay.
				if( !NGController.mIsNGing && GameApp.GameWorld.PlayerTown.PalaceLevel > 2 )
				{
	                GameApp.msInstance.StartShowGiftPay();
	                //设置首充礼包状态
	                LocalSaved.Instance.IsPopFirstPay = mPayPackageTemplate.TemplateID;
	                LocalSaved.Instance.SavedFile();
				}
            }
            else
            {
                if (LocalSaved.Instance.IsPopFirstPay != 0)
                {
                    LocalSaved.Instance.IsPopFirstPay = 0;
                    LocalSaved.Instance.SavedFile();
                }
            }
        }
    }

    /// <summary>
    /// 检查礼包是否失效（有效期变更，减了）
    /// </summary>
    public void CheckPackageActive()
    {
        // Only ever switches the package off; a package that starts meeting its rule again is not
        // reactivated here.
        if (mPayPackageActive && !CheckPackageActive(mPayPackageTemplate))
        {
            mPayPackageActive = false;
        }
    }

    /// <summary>
    /// 检查首充礼包的当前条件是否满足
    /// </summary>
    /// <param name="template"></param>
    public bool CheckPackageActive(PayTemplate template)
    {
        if (template == null)
        {
            return false;
        }
        if (template.VPRule_ID == 1)
        {
            int facilityCount = 0;
            foreach (Facility item in GameApp.GameWorld.PlayerTown.Facilities.Values)
            {
                if (item.FacilityTemplate.FacilityCase == EFacilityCase.Building
                    && (int)item.FacilityTemplate.BuildType == template.VPRule_TU)
                {
                    ++facilityCount;
                }
            }
            if (template.VPRule_TN < facilityCount)
            {
                return false;
            }
        }
        else if (template.VPRule_ID == 2)
        {
            if (GameApp.GameWorld.PlayerTown.Heroes.ContainsKey((EHeroType)template.VPRule_TU))
            {
                return false;
            }
        }
        else if (template.VPRule_ID == 3)
        {
            if (GameApp.GameWorld.PlayerTown.ActiveTimeLeft > template.VPRule_TN
                || GameApp.GameWorld.PlayerTown.PalaceLevel < CommonSettings.VipConfig.OpenPalaceLevel)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 设置促销礼包
    /// </summary>
    public void SetPayGiftPackage()
    {
        // Sends two messages: an XTable message and a Sproto RefeshVp request with pay_vp_type 1.
        // Both carry mPayPackageTemplateId.
        GameApp.SendServerXtable(new CS_SetPayGiftPackage() { PayTemplateId = mPayPackageTemplateId }, ECaslteProtoID.PT_CS_SETPAYGIFTPACKAGE);
		//首充礼包
		GameApp.SendToServer(new SprotoType.RefeshVp.request () { pay_tid = mPayPackageTemplateId, pay_vp_type = 1 },
			(int)ECaslteProtoID.PT_CR_REFESH_VP);
    }
    

    /// <summary>
    /// 购买成功
    /// </summary>
    /// <param name="template"></param>
    public void PurchaseComplete(PayTemplate template, out int workCrystal, out int heroPiece)
    {
        workCrystal = 0;
        heroPiece = 0;
        if (template == mPayPackageTemplate)
        {
            mPayPackageActive = false;
        }

        NpcReward reward = template.GetPackageReward();
        GameApp.GameWorld.PlayerTown.AddNpcResource(reward, "unknow");

        Debug.Log("PurchaseComplete:" + template.TemplateID + ":" + reward);

        if (template.VPContent_Worker > 0)
        {
            Building building = GameApp.GameWorld.PlayerTown.AddBuilding(
                FacilityTemplate.BuildingDic[EBuildingType.Worker][1]);
            if (building == null)
            {
                GameApp.GameWorld.PlayerTown.AddResources(ECurrencyType.Crystal, 1200, true, "more_worker");
                workCrystal = 1200;
            }
        }

        if (template.VPContent_HeroType > 0)
        {
            // Adds the entry at index 1 of the hero type's template list.
            GameApp.GameWorld.PlayerTown.AddHero(MonsterTemplate.HeroDic[
                (EHeroType)template.VPContent_HeroType][1]);
        }
        if (reward.mVip_Time > 0)
        {
            GameApp.GameWorld.PlayerTown.VIPActive((int)reward.mVip_Time);
        }
        if (reward.mVip_Point > 0)
            GameApp.GameWorld.PlayerTown.AddVipPoint((int)reward.mVip_Point);
       
     }

    /// <summary>
    /// 购买成功,全部以道具形式发放
    /// </summary>
    /// <param name="template"></param>
    public void PurchaseComplete(PayTemplate template)
    {
        if (template == mPayPackageTemplate)
        {
            mPayPackageActive = false;
        }
        else if (LevelPackage.PayTemplate != null && template.TemplateID == LevelPackage.PayTemplate.TemplateID)
        {
            LevelPackage.SetInValid();
        }

        //向服务器请求结算
        AdjustVp.request gifts = new AdjustVp.request();
        gifts.pay_tid = template.TemplateID;
        // ProductType 5 is settled as pay_vp_type 2, and every other product type as 1.
        if (template.ProductType == 5)
        {
            gifts.pay_vp_type = 2;
        }
        else
        {
            gifts.pay_vp_type = 1;
        }
        GameApp.SendToServer(gifts, (int)ECaslteProtoID.PT_CR_ADJUSTVP);


        //Kakao 支付 支付成功回调
        PayManager.PaySuccess(template.ProductId);
     }



    /// <summary>
    /// 购买成功
    /// </summary>
    /// <param name="template"></param>
    public void PurchaseCompleteWP(PayTemplate template)
    {
        if (template == mPayPackageTemplate)
        {
            mPayPackageActive = false;
        }      
    }

    /// <summary>
    /// 根据服务端设置超值礼包
    /// </summary>
    /// <param name="giftId"></param>
    public void SetGiftPackage(string giftId)
    {
        mIsOpenGiftPackage = true;
        mIsEffectiveGiftPackage = false;
        string packages = giftId;
        if (packages.Length > 0)
        {
            string[] packageIds = packages.Split(',');
            foreach (string packageId in packageIds)
            {
                if (packageId.Length > 0 && PayTemplate.PackageList.ContainsKey(packageId))
                {
                    PayTemplate template = PayTemplate.PackageList[packageId];
                    if (CheckPackageActive(template))
                    {
                        mPayPackageTemplate = template;
                        mPayPackageTemplateId = template.TemplateID;
                        mPayPackageStartTime = GameApp.GameSystemTime;
                        mPayPackageActive = true;
                        SetPayGiftPackage();
                        break;
                    }
                }
            }
        }
    }
    #endregion

    #region 公告 及活动
    /// <summary>
    /// 发送公告初始化消息
    /// </summary>
    public void InitNoticeRequest()
    {
        // Asks for bulletins in the saved language; OnSC_InitNotice handles the reply.
        GameApp.SendToServer(new QueryBulletin.request() { lang = LocalSaved.Instance.Language }, (int)ProtoID.CS_QueryBulletin);
    }

    /// <summary>
    /// 服务器消息回调
    /// </summary>
    /// <param name="body"></param>
    public void OnSC_InitNotice(SprotoTypeBase body)
    {
        QueryBulletin.response response = body as QueryBulletin.response;

        ActivityInfo = new ActivityInfo();

        if (response.HasBulletins)
        {
            foreach (SprotoType.stat.Bulletin node in response.bulletins)
            {
                ActivityNotice nodeObj = new ActivityNotice();
                nodeObj.Id = (int)node.id;

                nodeObj.Title = node.title;
                nodeObj.Content = node.content;

                nodeObj.ImgURLBig = node.img_big;
                nodeObj.ImgURLSmall = node.img_small;

                nodeObj.Link = node.link;

                nodeObj.CountdownVisible = (int)node.countdown_visible;
                nodeObj.StartTime = (int)node.start_time;
                nodeObj.EndTime = (int)node.end_time;
                nodeObj.ActIds = node.actids;

                ActivityInfo.Data.Add(nodeObj);
            }
        }

        // Starts two downloads per notice. Replies can arrive later and in any order, so
        // InvokeTempCallbackOnce matches them back to notices by URL.
        foreach (ActivityNotice notice in ActivityInfo.Data)
        {
            string[] bigs = notice.ImgURLBig.Split('/');
            string[] smalls = notice.ImgURLSmall.Split('/');

            GameApp.ResLoader.LoadOrDownloadResource(CommonSettings.ActivityImageUrl + notice.ImgURLBig, Res.ResType.Texture, true, delegate (Res res)
            {
                if (res != null)
                    InvokeTempCallbackOnce(res.Url, res.LoadRes<Texture2D>());
            });

            GameApp.ResLoader.LoadOrDownloadResource(CommonSettings.ActivityImageUrl + notice.ImgURLSmall, Res.ResType.Texture, true, delegate (Res res)
            {
                if (res != null)
                    InvokeTempCallbackOnce(res.Url, res.LoadRes<Texture2D>());
            });
        }

        //判断是否展示gameEvent 小红点
        foreach (ActivityNotice notice in ActivityInfo.Data)
        {
            // A notice that started less than 24*60*60 = 86400 GameSystemTime units ago turns on
            // the Event panel's tip. Example: started 3600 units ago shows the tip.
            if (GameApp.GameSystemTime - notice.StartTime < 24 * 60 * 60)
            {
                var evtController = (EventController)GameApp.GameGui.GetUI(EUiPanel.Event);
                evtController.Tips.SetActive(true);
            }
        }

        //如果 活动ID 列表为0 ,直接退出
        if (ActivityInfo.Data.Count == 0)
        {
            return;
        }

        //没有读取过则屏蔽神秘人界面自动弹出界面
        if (GameApp.msInstance.ShouldOpenActivityAutomatically() && !NGController.mIsNGing)
        {
            GameApp.GameGui.OpenUI(EUiPanel.Event);
        }
    }

    /// <summary>
    /// 图片回调
    /// </summary>
    /// <param name="url"></param>
    /// <param name="tex2d"></param>
    void InvokeTempCallbackOnce(string url, Texture2D tex2d)
    {
        foreach (ActivityNotice notice in ActivityInfo.Data)
        {
            if (url.Contains(notice.ImgURLBig))
            {
                notice.TextureBig = tex2d;
            }

            if (url.Contains(notice.ImgURLSmall))
            {
                notice.TextureSmall = tex2d;
            }
        }
    }

    /// <summary>
    /// The notice and the size flag travel in a dictionary captured by the lambda. The callback
    /// reads them from that dictionary and ignores its objs argument.
    /// </summary>
    void LoadLocalImg(string path, int wight, int height, ActivityNotice notice, bool isBig)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("notice", notice);
        dic.Add("isBig", isBig);
        GameApp.msInstance.LoadLocalImg(path,
                    (texture, objs) =>
                    {
                        ActivityNotice oneNotice = (ActivityNotice)dic["notice"];
                        bool iBig = (bool)dic["isBig"];
                        if (iBig)
                        {
                            oneNotice.TextureBig = texture;
                        }
                        else
                        {
                            oneNotice.TextureSmall = texture;
                        }
                    },
                    wight, height, dic);
    }

    /// <summary>
    /// Returns false when there are no notices. Otherwise the result is the first notice whose
    /// ActIds contains id.
    /// </summary>
    bool TryGetActivityWithActId(int id, out ActivityNotice result)
    {
        result = null;
        if (ActivityInfo == null || ActivityInfo.Data == null || ActivityInfo.Data.Count == 0)
        {
            return false;
        }
        if (null == (result = ActivityInfo.Data.Find(x => x.ActIds.Contains(id))))
        {
            return false;
        }
        return true;
    }

    public void SendQueryTencentActivity()
    {
        // The request body is null; the reply is handled by OnSC_QueryTencentActivity.
        GameApp.SendToServer(null, (int)ECaslteProtoID.PT_CS_TXPROGRESS);
    }

    public void OnSC_QueryTencentActivity(SprotoTypeBase obj)
    {
        if (obj == null)
        {
            Debug.LogError("Receive null QueryTxActivity.");
            return;
        }

        SprotoType.QueryTxActivity.response response = obj as SprotoType.QueryTxActivity.response;
        // A reply without acts returns before anything is cleared, so earlier progress stays on
        // the notices.
        if (!response.HasActs)
        {
            Debug.LogError("Can NOT find acts in QueryTxActivity response data.");
            return;
        }

        // All progress is cleared before rebuilding, so notices that match no act end up with
        // empty progress.
        foreach (ActivityNotice notice in ActivityInfo.Data)
        {
            notice.Progress.Clear();
        }

        var evtController = (EventController)GameApp.GameGui.GetUI(EUiPanel.Event);

        List<SprotoType.stat.TxActivityView> acts = response.acts;
        for (int i = 0; i < acts.Count; i++)
        {
            SprotoType.stat.TxActivityView act = acts[i];

            // Entries missing an id or targets are logged and skipped; the remaining entries are
            // still processed.
            if (!act.HasActid || !act.HasTargets)
            {
                Debug.LogError("ActivityId or targets is null.");
                continue;
            }

            foreach (ActivityNotice notice in ActivityInfo.Data)
            {
                if (notice.ActIds.Contains(act.actid))
                {
                    foreach (SprotoType.stat.TxActivityTargetView target in act.targets)
                    {
                        // Each target must carry at least two values, stored as the two progress
                        // numbers. An act id listed by several notices adds entries to each of
                        // them.
                        notice.Progress.Add(new ActivityProgress(act.notice_key, (int)target.values[0], (int)target.values[1], (int)act.actid));
                    }
                }
            }
        }
        // The icon refreshes once, after every act has been applied.
        evtController.RefreshIcon();
    }

    /// <summary>
    /// Example: id 3 looks up the key NoticeUI_EventInfo_3, prefixes two newlines and fills {0},
    /// {1}, and so on from objs.
    /// </summary>
    private string GetAppendStringWithFormat(long id, params object[] objs)
    {
        return string.Format("\n\n" + Localization.Get("NoticeUI_EventInfo_" + id), objs);
    }

    /// <summary>
    /// Each target id needs a minimum number of args. Ids 1, 2, 4, 7, 11 and 14 turn args[2] into a
    /// localized name first, and the other ids pass the raw numbers. On any failure the method logs
    /// and returns without touching actInfo.
    /// </summary>
    private void SetActivityNoticeFromTargets(ActivityNotice notice, long id, List<long> args)
    {
        string targets = string.Empty;
        switch (id)
        {
            case 0:
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 0");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 1:
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 1");
                    return;
                }
                // The long arg is narrowed to int before being cast to the currency enum.
                ECurrencyType type1 = (ECurrencyType)(int)args[2];
                string str1 = Localization.Get(GameApp.ItemSystem.GetResourceTemplate(type1).ItemName);
                targets = GetAppendStringWithFormat(id, args[0], args[1], str1);
                break;
            case 2:
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 2");
                    return;
                }
                ECurrencyType type2 = (ECurrencyType)(int)args[2];
                string str2 = Localization.Get(GameApp.ItemSystem.GetResourceTemplate(type2).ItemName);
                targets = GetAppendStringWithFormat(id, args[0], args[1], str2);
                break;
            case 3:
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 3");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 4:
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 4");
                    return;
                }
                string summonName = Localization.Get("SummonName" + args[2]);
                targets = GetAppendStringWithFormat(id, args[0], args[1], summonName);
                break;
            case 5:
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 5");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 6:
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 6");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 7:
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 7");
                    return;
                }
                EGuildTechType techType = (EGuildTechType)(int)args[2];
                // An unknown tech type is logged, and nothing is appended.
                if (!GuildTechTemplate.TechDic.ContainsKey(techType))
                {
                    Debug.LogError("Can NOT find tech with type:" + args[2]);
                    return;
                }
                string techName = Localization.Get(GuildTechTemplate.TechDic[techType][0].Name);
                targets = GetAppendStringWithFormat(id, args[0], args[1], techName);
                break;
            case 8:
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 8");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 9:
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 9");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 10:
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 10");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1], args[2]);
                break;
            case 11:
                if (args.Count < 4)
                {
                    Debug.LogError("Invalid target args with id 11");
                    return;
                }
                int levelTemplateId = (int)args[2];
                LevelTemplate levelTemplate = LevelTemplate.GetTemplate(levelTemplateId);
                // The level name is the localized key for Levels[0], formatted with Levels[1].
                // args[3] becomes the fourth placeholder.
                string levelName = string.Format(Localization.Get(LevelTemplate.LevelNameKey(levelTemplate.Levels[0])), levelTemplate.Levels[1]);
                targets = GetAppendStringWithFormat(id, args[0], args[1], levelName, args[3]);
                break;
            case 12:
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 12");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1], args[2]);
                break;
            case 13:
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 13");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1], args[2]);
                break;
            case 14:
                if (args.Count < 3)
                {
                    Debug.LogError("Invalid target args with id 14");
                    return;
                }
                int monsterType = (int)args[2];
                string nameKey = string.Empty;
                // Uses the first template with a matching Type in dictionary order. If none
                // matches, the empty key is localized.
                foreach (KeyValuePair<int, MonsterExtendTemplate> pair in MonsterExtendTemplate.msTemplates)
                {
                    if (pair.Value.Type == monsterType)
                    {
                        nameKey = pair.Value.NameKey;
                        break;
                    }
                }
                string monsterName = Localization.Get(nameKey);
                targets = GetAppendStringWithFormat(id, args[0], args[1], monsterName);
                break;
            case 15:
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 15");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            case 16:
                if (args.Count < 2)
                {
                    Debug.LogError("Invalid target args with id 16");
                    return;
                }
                targets = GetAppendStringWithFormat(id, args[0], args[1]);
                break;
            default:
                Debug.LogError("Invalid target id:" + id);
                return;
        }

        // Text is appended, so repeated calls on the same notice add to it.
        notice.actInfo += targets;
    }
    #endregion
}

/// <summary>
/// Holds the current town buff factors from the server, together with the session id that each
/// change must be confirmed with.
/// </summary>
public class ActivityBuff
{
    public int mSessionId;                                //session Id

    public bool mIsOpenSummon = false;     //是否开启神秘人
    public EThemeType mThemeType = EThemeType.EThemeTypeInvalid;     //是否开启活动主题特效
    public bool mIsDropActivityPoint = false;     //是否开启活动掉落红包

    private float mResourceAddition;             //资源增幅
    private float mTimeCistDiscount;             //时间成本折扣
    private float mHeroExpAddCount;              //英雄升级时可获得的经验提升
    private float mMonsterBuildAddition;              //兵种训练速度的提升
    private float mHeroExpBuff;              //英雄经验
    private float mPortalEnergyBuff;              //传送门能量
    private float mDevourExpBuff;              //吞噬经验的提升
    private float mCrystalPackageBuff;             //水晶包加成


    /// <summary>
    /// Without a factor, the session id and every value stay unchanged.
    /// </summary>
    public void InitBuff(SprotoType.town.Factors factors)
    {
        if (!factors.HasFactor)
            return;

        this.mSessionId = (int)factors.session;

        UpdateBuff(factors.factor);
    }

    /// <summary>
    /// 获取玩家Buff
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetBuffValue(EPlayerBuffType type)
    {
        // Resource and unit-training boosts add the month-card bonus to the server value. Other
        // types return the stored value, and unknown types return 0.
        switch (type)
        {
            case EPlayerBuffType.ResourceAddition:
                return mResourceAddition + MonthCardManager.Ins.BuildingProduceRateAddition;
            case EPlayerBuffType.TimeCistDiscount:
                return mTimeCistDiscount;
            case EPlayerBuffType.HeroExpAddCount:
                return mHeroExpAddCount;
            case EPlayerBuffType.MonsterBuildAddition:
                return mMonsterBuildAddition + MonthCardManager.Ins.MonsterTrainingAddition;
            case EPlayerBuffType.HeroExpBuff:
                return mHeroExpBuff;
            case EPlayerBuffType.PortalEnergyBuff:
                return mPortalEnergyBuff;
            case EPlayerBuffType.DevourExpBuff:
                return mDevourExpBuff;
            case EPlayerBuffType.CrystalPackageBuff:
                return mCrystalPackageBuff;

            default:
                return 0;

        }
    }

    /// <summary>
    /// Percentage fields are divided by 100, so res_addition 20 becomes 0.2. time_cost_discount,
    /// devour_addition and crystal_package are stored unscaled.
    /// </summary>
    void UpdateBuff(SprotoType.town.TownFactor factor)
    {
        mResourceAddition = factor.res_addition / 100f;                                  //生产加速
        mTimeCistDiscount = factor.time_cost_discount;                                  //建造加速
        mHeroExpAddCount = factor.devour_addition;                                      //吞噬加速
        mMonsterBuildAddition = factor.monster_addition / 100f;                          //造兵加成
        mHeroExpBuff = factor.hero_exp_addition / 100f;                                  //英雄经验buff

        mPortalEnergyBuff = factor.portal_energy_addition / 100f;                        //传送门能量
        mDevourExpBuff = factor.devour_exp_addition / 100f;                              //吞噬经验
        mCrystalPackageBuff = factor.crystal_package;                                   //水晶包加成

        //增加神秘人是否开启特效
        mIsOpenSummon = factor.summon_switch == 1 ? true : false;
        // The raw number is cast straight to the theme enum.
        mThemeType = (EThemeType)(int)factor.activity_theme;
        mIsDropActivityPoint = factor.activity_point_switch == 1 ? true : false;

        Debug.Log("初始化BUFF");
        if (mTimeCistDiscount != 0)
            Debug.Log("时间打折:" + mTimeCistDiscount);
        if (mResourceAddition != 0)
            Debug.Log("资源产量:" + mResourceAddition);
        if (mHeroExpAddCount != 0)
            Debug.Log("吞噬经验次数:" + mHeroExpAddCount);
        if (mMonsterBuildAddition != 0)
            Debug.Log("造兵速度:" + mMonsterBuildAddition);
        if (mHeroExpBuff != 0)
            Debug.Log("经验值加成:" + mHeroExpBuff);
        if (mPortalEnergyBuff != 0)
            Debug.Log("传送门能量:" + mPortalEnergyBuff);
        if (mDevourExpBuff != 0)
            Debug.Log("吞噬经验:" + mDevourExpBuff);
        if (mCrystalPackageBuff != 0)
            Debug.Log("水晶包:" + mCrystalPackageBuff);
        if (mIsOpenSummon)
            Debug.Log("是否开启特殊传送门:" + mIsOpenSummon);
        if (mThemeType != EThemeType.EThemeTypeInvalid)
            Debug.Log("开启活动主题:" + mThemeType);
        if (mIsDropActivityPoint)
            Debug.Log("是否开启掉落红包:" + mIsDropActivityPoint);
        // The town's production follows the resource addition.
        if (GameApp.GameWorld != null && GameApp.GameWorld.PlayerTown != null)
            GameApp.GameWorld.PlayerTown.CountProductHour();
    }


    /// <summary>
    /// A change notice replaces the session and every buff value, then confirms at once with the
    /// new session.
    /// </summary>
    public void OnCityFactorChangeNotify(SprotoTypeBase obj)
    {
        if (obj == null)
            return;

		CityFactorChangeNotify.request request = obj as CityFactorChangeNotify.request;
       
        this.mSessionId = (int)request.factors.session;

        UpdateBuff(request.factors.factor);

         ConfirmFactor();
    }

    public void ConfirmFactor()
    {
        // Sends back the session id stored by InitBuff or the latest change notice.
        GameApp.SendToServer(new ConfirmCityFactorChange.request()
        {
            session = this.mSessionId,
        }, (int)ECaslteProtoID.PT_SC_CITYFACTOR_CHANGE_CONFIRM);
    }
}



/// <summary>
/// Plain data holder with an id, a buff id and a time range.
/// </summary>
public class ActivityBuffNode
{
    public int Id;
    public int BuffId;
    public int StartTime;
    public int EndTime;
}

/// <summary>
/// Only Data is filled and read in the code shown.
/// </summary>
public class ActivityInfo
{
    public int Time;
    public int Language;
    public int Version;
    public int Platfrom;
    public List<ActivityNotice> Data = new List<ActivityNotice>();        //公告、活动 内容
}

public class ActivityNotice
{
    public int Id;

    public string Title;
    public string Content;

    public string ImgURLBig;
    public string CheckSumBig;

    public string ImgURLSmall;
    public string CheckSumSmall;

    public string Link;

    public int CountdownVisible;
    public int StartTime;
    public int EndTime;

    // 腾讯活动ID
    public List<long> ActIds;

    // 玩家获得的 Buff
    public int PlayerBuff;

    // 活动信息
    public string actInfo;

    /// <summary>
    /// Both actions fire on every texture assignment, including assignment of null.
    /// </summary>
    public System.Action ActionLoadBig;
    public System.Action ActionLoadSmall;

    // 活动进度
    public List<ActivityProgress> Progress = new List<ActivityProgress>();

    /// <summary>
    /// Setting the texture calls ActionLoadBig, so a panel can redraw after a download that
    /// finishes late.
    /// </summary>
    public Texture2D TextureBig
    {
        get { return this.mTextureBig; }
        set
        {
            this.mTextureBig = value;
            if (null != ActionLoadBig)
            {
                ActionLoadBig();
            }
        }
    }
      
          

    /// <summary>
    /// Setting the texture calls ActionLoadSmall, the small-image counterpart of TextureBig.
    /// </summary>
    public Texture2D TextureSmall
    {
        get { return this.mTextureSmall; }
        set
        {
            this.mTextureSmall = value;
            if (null != ActionLoadSmall)
            {
                ActionLoadSmall();
            }
        }
    }

    /// <summary>
    /// Decodes in place, so calling it twice decodes already-decoded text again.
    /// </summary>
    public void Base64Decode()
    {
        Title = GameWorld.Base64Decode(Title);
        Content = GameWorld.Base64Decode(Content);
        Link = GameWorld.Base64Decode(Link);
    }

    /// <summary>
    /// Leaves out Id, Content, ActIds and Progress.
    /// </summary>
    public override string ToString()
    {
        return "**ActivityNotice**:" + Title + "\n" + ImgURLBig + "\n" + CheckSumBig + "\n" + ImgURLSmall + "\n" + CheckSumSmall + "\n" + Link + "\n" + CountdownVisible + "\n" + StartTime + "\n" + EndTime + "\n" + PlayerBuff + "\n";
    }

    Texture2D mTextureBig;
    Texture2D mTextureSmall;
}

/// <summary>
/// One progress line per target, built by OnSC_QueryTencentActivity from a target's two values.
/// </summary>
public class ActivityProgress
{
    public string Key;      // 公告I18N的Key
    public int Progress_1;  // 玩家成就
    public int Progress_2;  // 领取成就
    public int Actid;       // 活动Id

    public ActivityProgress(string key, int pro_1, int pro_2, int actid)
    {
        Key = key;
        Progress_1 = pro_1;
        Progress_2 = pro_2;
        Actid = actid;
    }
}
