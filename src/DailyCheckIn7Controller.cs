/*
 * Drives the seven-day sign-in panel. UpdateShowInfo fills each reward slot from client config,
 * records the slots in SignSystem.SignInfo7DayDic by 0-based index, and builds a 3D model for slot
 * index 6. OnClickButtonGet reads that dictionary at ProcessGetID7Day, grants the reward locally
 * and sends the claim with a resource checksum. It then restarts the countdown, advances the sign
 * and claim indices, and redraws. PresentData only refreshes the countdown text, and BeforeShow
 * sets the claim button from the countdown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SprotoType;

public class DailyCheckIn7Controller : GuiController
{
    public UIButton ButtonGet;
    public UILabel TimeCountDown;
    public GameObject Position3D;
    /// <summary>
    /// Model of the last reward slot. UpdateShowInfo destroys it before each rebuild, and
    /// BeforeShow replays its Stand clip.
    /// </summary>
    GameObject PhotoModel;
    public List<Sign7Info> Sign7InfoList;
    void Start()
    {
        ButtonGet.onClick.Add(new EventDelegate(OnClickButtonGet));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        if (PhotoModel != null)
        {
            PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
        }
        // While a countdown runs the button hides. With no countdown it shows only if days remain;
        // otherwise it keeps its state.
        if (GameApp.SignSystem.CountDown7DayTime > 0f)
        {
            ButtonGet.gameObject.SetActive(false);
        }
        else if (GameApp.SignSystem.ProcessGetID7Day < SignSystem.Sign7Days)
        {
            ButtonGet.gameObject.SetActive(true);
        }

    }

    public override void PresentData(float elapsed)
    {
        // Remaining seconds are truncated to int before formatting.
        TimeCountDown.text = GameWorld.GetTimeString((int)GameApp.SignSystem.CountDown7DayTime, false);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.DailyCheckIn7);
        return true;
    }

    void OnClickButtonGet()
    {
        // Type 16 is the hero marker that UpdateShowInfo writes, so that method must have filled
        // the dictionary before any click.
        if (GameApp.SignSystem.SignInfo7DayDic[GameApp.SignSystem.ProcessGetID7Day].ResourceType != 16)
        {
            // The reward is granted only when the sign and claim indices match, but the request
            // below is sent either way.
            if (GameApp.SignSystem.ProcessSignID7Day == GameApp.SignSystem.ProcessGetID7Day)
            {
                GameApp.GameWorld.PlayerTown.AddResources((ECurrencyType)GameApp.SignSystem.SignInfo7DayDic[GameApp.SignSystem.ProcessGetID7Day].ResourceType, GameApp.SignSystem.SignInfo7DayDic[GameApp.SignSystem.ProcessGetID7Day].NumberOrHeroTID, true, "daily_7");               
            }
        }
        else
        {
            if (GameApp.SignSystem.ProcessSignID7Day == GameApp.SignSystem.ProcessGetID7Day)
            {
                MonsterTemplate template = MonsterTemplate.GetTemplate(GameApp.SignSystem.SignInfo7DayDic[GameApp.SignSystem.ProcessGetID7Day].NumberOrHeroTID);
                GameApp.GameWorld.PlayerTown.AddHero(template);
            }
        }        

        // Sent after the local grant, so the checksum is computed from the new totals.
        GameApp.SendToServer(new ClaimContinueSign.request()
        {
            checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
        }, 308);
        ButtonGet.gameObject.SetActive(false);
        // Seconds until one day past RefreshTime. With RefreshTime 1000 and system time 5000, this
        // gives 1000 + 86400 - 5000 = 82400.
        GameApp.SignSystem.CountDown7DayTime = GameApp.SignSystem.RefreshTime + 60 * 60 * 24 - GameApp.GameSystemTime;
        // Equal indices advance together, for example from 2,2 to 3,3. A sign index behind the
        // claim index then catches up by one, for example from 1,2 to 2,2.
        if (GameApp.SignSystem.ProcessSignID7Day == GameApp.SignSystem.ProcessGetID7Day)
        {
            GameApp.SignSystem.ProcessSignID7Day++;
            GameApp.SignSystem.ProcessGetID7Day++;
        }
        if (GameApp.SignSystem.ProcessSignID7Day < GameApp.SignSystem.ProcessGetID7Day)
        {
            GameApp.SignSystem.ProcessSignID7Day++;
        }

        if (GameApp.SignSystem.ProcessGetID7Day == SignSystem.Sign7Days)
        {
            GameApp.SignSystem.CanSign7Day = false;
        }

        UpdateShowInfo(false);
    }

    public void UpdateShowInfo(bool ReOpen = true)
    {
        // Below the palace level that reveals the seven-day icon, nothing is drawn and
        // SignInfo7DayDic is left as it was.
        if (GameApp.GameWorld.PlayerTown.PalaceLevel < GameApp.GameWorld.GetViewStartPalaceLevel(EIconShowState.Sign7Day))
        {
            return;
        }
        for (int i = 0; i < Sign7InfoList.Count; i++)
        {
            // Config is asked for the 1-based day. Missing keys leave type 0, number 0 and an
            // empty icon.
            XTable xt = (XTable)GameApp.InvokeFunction(EClientConfig_FuncName.GetContinuousSignInReward.ToString(), new object[] { i + 1 });

            int type = 0;
            int number = 0;
            string icon = string.Empty;
            if (xt != null)
            {
                if (xt.Contains("Type"))
                {
                    type = xt.Int("Type");
                }
                if (xt.Contains("Number"))
                {
                    number = xt.Int("Number");
                }
                if (xt.Contains("Icon"))
                {
                    icon = xt.String("Icon");
                }
            }
            // Award
            if (ClientItemTemplate.GetTemplate(type).ItemType != EItemType.Hero)
            {
                Sign7InfoList[i].ResourcePic.spriteName = icon;
                Sign7InfoList[i].HeroPic.gameObject.SetActive(false);
                Sign7InfoList[i].HeroName.gameObject.SetActive(false);
                Sign7InfoList[i].ResourceType = (int)GameApp.ItemSystem.GetCurrencyType(type);
                Sign7InfoList[i].NumberOrHeroTID = number;
            }
            else
            {
                // Hero

                Sign7InfoList[i].HeroPic.spriteName = icon;
                Sign7InfoList[i].HeroName.SetKey(GameApp.ItemSystem.GetHeroTemplateId(type, 1).ExtendTemplate.NameKey);
                // Marks a hero slot for OnClickButtonGet. NumberOrHeroTID then holds a template
                // id, not an amount.
                Sign7InfoList[i].ResourceType = 16;
                Sign7InfoList[i].NumberOrHeroTID = GameApp.ItemSystem.GetHeroTemplateId(type, 1).TemplateID;
            }
            Sign7InfoList[i].ResourceNumber.text = number.ToString("0");


            // Info
            if (i < GameApp.SignSystem.ProcessSignID7Day)
            {
                // Past days get Tips1 and the current day gets Tips3 once the countdown reaches
                // zero. Later days get Tips2 with a day offset: with ProcessSignID7Day 2, slot 4
                // shows 3.
                Sign7InfoList[i].InfoKey.SetKey("Seven_DailyRewards_Tips1");
            }
            else if (i == GameApp.SignSystem.ProcessSignID7Day && GameApp.SignSystem.CountDown7DayTime <= 0)
            {
                Sign7InfoList[i].InfoKey.SetKey("Seven_DailyRewards_Tips3");
            }
            else
            {
                Sign7InfoList[i].InfoKey.SetKey("Seven_DailyRewards_Tips2", ((i - GameApp.SignSystem.ProcessSignID7Day + 1).ToString()));
            }

            // Sign State
            if (i < GameApp.SignSystem.ProcessSignID7Day)
            {
                Sign7InfoList[i].SingStateObj.SetActive(true);
                if (i == GameApp.SignSystem.ProcessSignID7Day && GameApp.SignSystem.ProcessSignID7Day == 0)
                {
                    Sign7InfoList[i].SingStateObj.SetActive(false);
                }
            }
            else
            {
                Sign7InfoList[i].SingStateObj.SetActive(false);
            }

            // Resource Icon Light
            if (i <= GameApp.SignSystem.ProcessSignID7Day && GameApp.SignSystem.ProcessSignID7Day != 0)
            {

            }
            else
            {
                // Reached for every slot when ProcessSignID7Day is 0, and otherwise only for slots
                // past it. With 3, slots 4 to 6 turn grey; with 0, slot 0 gets its normal atlas
                // back and slots 1 to 6 turn grey.
                if (Sign7InfoList[GameApp.SignSystem.ProcessSignID7Day].ResourcePic != null)
                {
                    if (i == 0 && GameApp.SignSystem.ProcessSignID7Day == 0)
                    {
                        Sign7InfoList[i].ResourcePic.atlas = GameGui.AtlasBack(Sign7InfoList[i].ResourcePic.atlas);
                    }
                    else
                    {
                        Sign7InfoList[i].ResourcePic.atlas = GameGui.AtlasToGray(Sign7InfoList[i].ResourcePic.atlas);
                    }
                }
            }            

            // Claimed marks follow ProcessGetID7Day, while the sign state above follows
            // ProcessSignID7Day.
            if (i < GameApp.SignSystem.ProcessGetID7Day)
            {
                Sign7InfoList[i].AlreadyGet.SetActive(true);
            }
            else
            {
                Sign7InfoList[i].AlreadyGet.SetActive(false);
            }

            // Slot index 6 also rebuilds the 3D model from its type and parents it under
            // Position3D. Removing the AnimationController leaves the Animation component alone to
            // loop Stand.
            if (i == 6)
            {
                if (PhotoModel != null)
                {
                    Destroy(PhotoModel);
                }
                PhotoModel = GameApp.InstantiatePrefab(GameApp.ItemSystem.GetHeroTemplateId(type, 1).Model);
                PhotoModel.transform.parent = Position3D.transform;
                PhotoModel.transform.position = Position3D.transform.position;
                PhotoModel.transform.localScale = Position3D.transform.localScale;
                Destroy(PhotoModel.GetComponent<AnimationController>());
                PhotoModel.GetComponent<Animation>().cullingType = AnimationCullingType.BasedOnRenderers;
                PhotoModel.GetComponent<Animation>().wrapMode = WrapMode.Loop;
                PhotoModel.GetComponent<Animation>().PlayQueued("Stand", QueueMode.PlayNow);
            }

            // Stored under the 0-based slot, which is the key OnClickButtonGet looks up with
            // ProcessGetID7Day.
            if (!GameApp.SignSystem.SignInfo7DayDic.ContainsKey(i))
            {
                GameApp.SignSystem.SignInfo7DayDic.Add(i, Sign7InfoList[i]);
            }
            else
            {
                GameApp.SignSystem.SignInfo7DayDic[i] = Sign7InfoList[i];
            }
        }

        // Once every day is claimed, the countdown's parent and the button are hidden.
        if (GameApp.SignSystem.ProcessGetID7Day >= SignSystem.Sign7Days)
        {
            TimeCountDown.transform.parent.gameObject.SetActive(false);
            ButtonGet.gameObject.SetActive(false);
        }
    }

}
