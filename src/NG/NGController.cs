/*
 * Runs the town tutorial. It works out which saved guide stage (LNG) and step (NG) to resume from
 * the player's town, starts the matching load, click or PVE node coroutines, and hides UI objects
 * for each palace level. Found scene objects are cached by hierarchy path in two dictionaries, one
 * for palace-rule paths and one for all other paths; FindObj, ShowPalaceRule and HiddenPalaceRule
 * share them. CheckLoadNode() writes the resolved stage back to LocalSaved and prunes earlier load
 * nodes. CheckIsOver then sets the completion flag that makes CheckPveFinishNode return early.
 * UpdatePalaceRule acts only when the palace level rises, and it restores the old level's objects
 * before hiding the new level's set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using NG;

    public partial class NGController : MonoBehaviour
    {
        //自由房间开放问题
        IEnumerator CheckClickFreeRooms(NG.LoadNode loadNode)
        {
            // Polls once per second until the town reports a virtual birth location for the
            // building at index 1 of BuildingDic for this node's FreeRoomsType. ClickBegin then
            // starts exactly once and the loop ends; nothing else ends the wait.
            while (true)
            {
                if (null == GameApp.GameWorld.PlayerTown.GetVirtualBuildingBirthLocation(FacilityTemplate.BuildingDic[loadNode.FreeRoomsType][1]))
                {
                    yield return new WaitForSeconds(1f);
                    continue;
                }
                else
                {
                    StartCoroutine(ClickBegin(loadNode));
                    break;
                }
            }
        }

        /// <summary>
        /// Looks up a scene object by its full hierarchy path, caching the result under that path.
        /// GameObject.Find only returns active objects. For non-rule paths a miss falls back to
        /// finding the root by the first path segment and the rest of the path as a child, which
        /// also reaches inactive children. Rule paths have no fallback, so an inactive or absent
        /// rule object yields null, and ShowPalaceRule retries it later.
        /// </summary>
        private GameObject FindObj(string name, bool isRules = false)
        {
            Dictionary<string, GameObject> mNodes = isRules ? mGameObjectsRuels : mGameObjects;

            try
            {
                if (!mNodes.ContainsKey(name))
                {
                    var obj = GameObject.Find(name);

                    if (obj != null)
                    {
                        mNodes.Add(name, obj);
                    }
                    else
                    {
                        if (!isRules)
                        {
                            string[] _names = name.Split('/');

                            GameObject _object = GameObject.Find(_names[0]);

                            // For example, "UI Root/UIPanel/Chat" finds the root "UI Root" and
                            // then the child "UIPanel/Chat" under it.
                            Transform _child = _object.transform.FindChild(name.Replace(_names[0] + "/", string.Empty));

                            if (_child == null)
                            {
                                Debug.Log("<color=yellow>find object is null :   " + name + "</color>");
                                return null;
                            }
                            obj = _child.gameObject;
                            mNodes.Add(name, obj);
                            return obj;
                        }

                        return null;
                    }
                }
                else if (mNodes[name] == null)
                {
                    mNodes.Remove(name);
                    FindObj(name, isRules);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("ExceptionName:" + name);
                Debug.LogException(e);
                return null;
            }

            if (!mNodes.ContainsKey(name))
            {
                Debug.Log("Not Fond :" + name);
                return null;
            }

            return mNodes[name];
        }

        /// <summary>
        /// Moves mIsClick only from 1 to 2 and turns off ray input at the same time; any other
        /// value leaves both untouched.
        /// </summary>
        private void OnClick()
        {
            if (mIsClick == 1)
            {
                mIsClick = 2;

                CanRay = false;
            }
        }

        /// <summary>
        /// Starts the first load node, in dictionary enumeration order, whose load type, building
        /// type and building level all match. Free-room nodes wait in CheckFreeRooms first, and
        /// other nodes begin at once. Later matches are ignored.
        /// </summary>
        public void CheckLoadNode(NG.LoadType loadType, EBuildingType buildingType, int level)
        {
            foreach (var node in mLoadNodes.Values)
            {
                if (node.LoadType == loadType &&
                    node.BuildingType == buildingType &&
                    node.BuldingLevel == level)
                {
                    if (node.IsFreeRooms)
                    {
                        StartCoroutine(CheckFreeRooms(node));
                    }
                    else
                    {
                        StartCoroutine(Begin(node));
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Same matching as CheckLoadNode, but over the click nodes. Free-room nodes go through the
        /// one-second polling in CheckClickFreeRooms before ClickBegin.
        /// </summary>
        public void CheckClickLoadNode(NG.LoadType loadType, EBuildingType buildingType, int level)
        {
            foreach (var node in mClickNodes.Values)
            {
                if (node.LoadType == loadType &&
                    node.BuildingType == buildingType &&
                    node.BuldingLevel == level)
                {
                    if (node.IsFreeRooms)
                    {
                        StartCoroutine(CheckClickFreeRooms(node));
                    }
                    else
                    {
                        StartCoroutine(ClickBegin(node));
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing once the whole guide is over.
        /// </summary>
        public void CheckPveFinishNode(NG.LoadType loadType, int level)
        {
            if (mIsLoadOver)
            {
                return;
            }

            foreach (var node in mPveNodes.Values)
            {
                // A node fires only when the saved GuidePve is below the reported level. The level
                // is saved before the coroutine starts, so reporting the same level again will not
                // replay it.
                if (node.LoadType == loadType && node.PveLevel == level && LocalSaved.Instance.GuidePve < level)
                {
                    LocalSaved.Instance.GuidePve = level;
                    LocalSaved.Instance.SavedFile();
                    StartCoroutine(PveBegin(node));
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the PveLevel of the first FinishPve node found, or 0 when there is none.
        /// </summary>
        public int GetGuidePveLevel()
        {
            foreach (var node in mPveNodes.Values)
            {
                if (node.LoadType == LoadType.FinishPve)
                {
                    return node.PveLevel;
                }
            }

            return 0;
        }

        public void CheckLoadNode()
        {
            // isLoadGuid is stored as LNG and used as a key into mLoadNodes, and guidIndex is
            // stored as NG. Each branch below picks the pair from the town state and the
            // previously saved pair.
            int isLoadGuid = 0;
            int guidIndex = 0;

            Town playerTown = GameApp.GameWorld.PlayerTown;

            // With no town the result is 1/0. Because isLoadGuid is nonzero, the palace check
            // further down short-circuits before it reads the null town.
            if (playerTown == null)
            {
                Debug.Log("城堡为空");
                isLoadGuid = 1;
                guidIndex = 0;
            }
            else if (LocalSaved.Instance.LNG > mLoadNodeCount)
            {
                isLoadGuid = LocalSaved.Instance.LNG;
                guidIndex = 0;
            }
            else
            {
                int level = playerTown.Palace.FacilityTemplate.Level;

                if (level == 1)
                {
                    // LNG 0 with any positive NG, for example NG 3, becomes stage 1 step 1.
                    if (LocalSaved.Instance.LNG == 0 && LocalSaved.Instance.NG > 0)
                    {
                        isLoadGuid = 1;
                        guidIndex = 1;
                    }
                    else if (playerTown.Palace.BuildingState != EBuildingState.Upgrade && LocalSaved.Instance.NG > 0)
                    {
                        bool isBallistaExist = false; 
                        foreach(var facility in playerTown.Facilities.Values)
                        {
                            if(facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                                facility.FacilityTemplate.BuildType == EBuildingType.Autoballista)
                            {
                                isBallistaExist = true; 
                                break; 
                            }
                        }
                        if(isBallistaExist)
                        {
                            isLoadGuid = 1; 
                            guidIndex = 6; 
                        }
                        else
                        {
                            isLoadGuid = 1;
                            guidIndex = 3;
                        }
                    }
                    else if (LocalSaved.Instance.LNG == 0 && LocalSaved.Instance.NG == 0)
                    {
                        bool isBallistaExist = false;
                        foreach (var facility in playerTown.Facilities.Values)
                        {
                            if (facility.FacilityTemplate.FacilityCase == EFacilityCase.Building &&
                                facility.FacilityTemplate.BuildType == EBuildingType.Autoballista)
                            {
                                isBallistaExist = true;
                                break;
                            }
                        }
                        if (isBallistaExist)
                        {
                            isLoadGuid = 1;
                            guidIndex = 6;
                        }
                        else
                        {
                            isLoadGuid = 0;
                            guidIndex = 0;
                        }
                    }
                }
                else if (level == 2 && playerTown.Palace.BuildingState != EBuildingState.Upgrade)
                {
                    if (playerTown.Barracks.Count > 0)
                    {
                        if (playerTown.Heroes.Count == 0)
                        {
                            isLoadGuid = 2;
                            guidIndex = 4;
                        }
                        else if (playerTown.Heroes.ContainsKey(EHeroType.MK2))
                        {
                            if (playerTown.GetHeroSationThrone(null) != null)
                            {
                                isLoadGuid = 2;
                                guidIndex = 5;
                            }
                            else
                            {
                                isLoadGuid = 3;
                                guidIndex = 0;
                            }
                        }
                        else
                        {
                            isLoadGuid = 3;
                            guidIndex = 0;
                        }
                    }
                    else
                    {
                        isLoadGuid = 2;
                        guidIndex = 1;
                    }
                }
                else if (level > 2 && level < 9)
                {
                    // For palace levels 3 to 8, a nonzero NG advances to the next stage with step
                    // 0, so LNG 4 with NG 2 becomes 5/0. With NG 0, a zero LNG jumps to 10 and any
                    // other LNG is kept.
                    if (LocalSaved.Instance.NG != 0)
                    {
                        isLoadGuid = LocalSaved.Instance.LNG + 1;
                        guidIndex = 0;
                    }
                    else if (LocalSaved.Instance.LNG == 0)
                    {
                        isLoadGuid = 10;
                        guidIndex = 0;
                    }
                    else
                    {
                        isLoadGuid = LocalSaved.Instance.LNG;
                        guidIndex = 0;
                    }
                }
                else if (level >= 9)
                {
                    isLoadGuid = 10;
                    guidIndex = 0;
                }
            }

            // At palace level 2 or higher, a result still at stage 0 falls back to the saved LNG
            // with step 0.
            if (isLoadGuid == 0 && playerTown.Palace.FacilityTemplate.Level >= 2)
            {
                isLoadGuid = LocalSaved.Instance.LNG;
                guidIndex = 0;
            }

            // Guild membership overrides every branch above with 10/0.
            if (playerTown != null && playerTown.GuildId != 0)
            {
                isLoadGuid = 10;
                guidIndex = 0;
            }

            LocalSaved.Instance.LNG = isLoadGuid;
            LocalSaved.Instance.NG = guidIndex;
            LocalSaved.Instance.SavedFile();

            Debug.Log("CheckLoadNode:" + LocalSaved.Instance.LNG + "_" + LocalSaved.Instance.NG);
            // Nodes with keys below the resolved stage are removed. They are collected first
            // because removing from a dictionary while enumerating its Keys throws.
            List<int> mRemoveNodes = new List<int>();

            foreach (var key in mLoadNodes.Keys)
            {
                if (LocalSaved.Instance.LNG > key)
                {
                    mRemoveNodes.Add(key);
                }
            }

            foreach (var key in mRemoveNodes)
            {
                mLoadNodes.Remove(key);
            }

            // Stage 0 removes nothing, so node 1 must exist here, or the indexer throws
            // KeyNotFoundException.
            if (LocalSaved.Instance.LNG == 0)
            {
                StartCoroutine(Begin(mLoadNodes[1]));
                return;
            }
            else if (LocalSaved.Instance.NG != 0 && mLoadNodes.ContainsKey(LocalSaved.Instance.LNG))
            {
                StartCoroutine(Begin(mLoadNodes[LocalSaved.Instance.LNG]));
                return;
            }
            else if (LocalSaved.Instance.NG == 0 && mLoadNodes.ContainsKey(LocalSaved.Instance.LNG))
            {
                // With step 0, the stage node replays only for account id 0 or for stages 1 and 2.
                // Otherwise the story object is hidden, ray hits start, and control falls through
                // to CheckIsOver.
                if (GameApp.AccountSystem.mAccountId == 0 ||
                    LocalSaved.Instance.LNG == 1 || LocalSaved.Instance.LNG == 2)
                {
                    StartCoroutine(Begin(mLoadNodes[LocalSaved.Instance.LNG]));
                    return;
                }
                else
                {
                    ObjStory.SetActive(false);
                    GameApp.GuildSystem.PveLevelManager.StartRayHit();
                }
            	
            }

            // Reached when no node was started, including when the resolved stage has no node left
            // in mLoadNodes.
            CheckIsOver();

			ObjStory.SetActive(false);
        }

        /// <summary>
        /// The whole guide counts as over only when no load nodes remain and the click and PVE
        /// nodes are also over. IsLoadNodesOver tracks the load nodes alone. Pruning keeps the node
        /// at the current stage, so the count stays above zero while that node exists.
        /// </summary>
        private void CheckIsOver()
        {
            mIsLoadOver = mLoadNodes.Count == 0 && IsClickNodesOver() && IsPveNodesOver();
            IsLoadNodesOver = mLoadNodes.Count == 0;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a level already present, so each level may
        /// be registered only once.
        /// </summary>
        void AddPalaceRule(int palaceLevel, string[] rules)
        {
            mPalaceRules.Add(palaceLevel, rules);
        }

        /// <summary>
        /// For example, going from level 1 to 2 clears mIsCanShowPalaceRule, which ends the retry
        /// loop of an earlier ShowPalaceRule at its next check. Level 1's objects are then re-shown
        /// and level 2's hidden, so Table and Stone appear while ButtonGuild stays hidden. Equal or
        /// lower levels are ignored, and from level 0 there is nothing to restore.
        /// </summary>
        public void UpdatePalaceRule(int palaceLevel)
        {
            if (palaceLevel > mCurrentPalaceLevel)
            {
                if (mCurrentPalaceLevel != 0)
                {
                    mIsCanShowPalaceRule = false;

                    StopCoroutine("ShowPalaceRule");

                    HiddenPalaceRule(mCurrentPalaceLevel);
                }

                StartCoroutine(ShowPalaceRule(palaceLevel));

                mCurrentPalaceLevel = palaceLevel;
            }
        }

        /// <summary>
        /// Only Laboratory and MagicRoom trigger anything. Each plays its click node once (node 2
        /// and node 1 respectively), never while the Formation panel is open. The flag is set
        /// before the coroutine starts. The save file is written on every call, whatever the
        /// building type.
        /// </summary>
        public void PlayClickBuildingGuide(EBuildingType Ebt)
        {
            switch (Ebt)
            {
                case EBuildingType.Palace:
                    break;
                case EBuildingType.GoldMine:
                    break;
                case EBuildingType.MeatMine:
                    break;
                case EBuildingType.MeatStorage:
                    break;
                case EBuildingType.GoldStorage:
                    break;
                case EBuildingType.Worker:
                    break;
                case EBuildingType.Barracks:
                    break;
                case EBuildingType.Laboratory:
                    if (LocalSaved.Instance.LaboratoryClick == 0 &&
                       !GameApp.GameGui.IsOpenUi(EUiPanel.Formation))
                    {
                        LocalSaved.Instance.LaboratoryClick = 1;

                        StartCoroutine(ClickBegin(mClickNodes[2]));
                    }
                    break;
                case EBuildingType.MagicRoom:
                    if (LocalSaved.Instance.MagicRoomClick == 0 &&
                        !GameApp.GameGui.IsOpenUi(EUiPanel.Formation))
                    {
                        LocalSaved.Instance.MagicRoomClick = 1;

                        StartCoroutine(ClickBegin(mClickNodes[1]));
                    }
                    break;
                case EBuildingType.Horde:
                    break;
                case EBuildingType.HeroHotel:
                    break;
                case EBuildingType.HeroThrone:
                    break;
                case EBuildingType.SentryRoom:
                    break;
                case EBuildingType.Door:
                    break;
                case EBuildingType.Autoballista:
                    break;
                case EBuildingType.Cannon:
                    break;
                case EBuildingType.MagicStand:
                    break;
                case EBuildingType.SpikeTrap:
                    break;
                case EBuildingType.TarTrap:
                    break;
                case EBuildingType.SwingingMace:
                    break;
                case EBuildingType.Guillotine:
                    break;
                case EBuildingType.CircularSaw:
                    break;
                case EBuildingType.DarkMagicStand:
                    break;
                case EBuildingType.ShockStand:
                    break;
                case EBuildingType.BoomBarrel:
                    break;
                case EBuildingType.GiantBoomBarrel:
                    break;
                case EBuildingType.Gargoyle:
                    break;
                case EBuildingType.SpringTrap:
                    break;
                case EBuildingType.RollingStone:
                    break;
                case EBuildingType.SmallChest:
                    break;
                case EBuildingType.Chest:
                    break;
                case EBuildingType.BigChest:
                    break;
                case EBuildingType.HugeChest:
                    break;
                case EBuildingType.CrystalChest:
                    break;
                case EBuildingType.Staircase:
                    break;
                case EBuildingType.StaircaseOut:
                    break;
                default:
                    break;
            }

            LocalSaved.Instance.SavedFile();
        }

        /// <summary>
        /// Waits half a second, then deactivates every non-empty path for the level. Paths not
        /// found yet, such as objects that are still inactive or not loaded, are retried every half
        /// second until all of them are found or mIsCanShowPalaceRule is cleared.
        /// </summary>
        IEnumerator ShowPalaceRule(int level)
        {
            yield return new WaitForSeconds(0.5f);

            mIsCanShowPalaceRule = true;

            if (mPalaceRules.ContainsKey(level))
            {
                string[] objs = mPalaceRules[level];

                List<string> removeObj = new List<string>();

                for (int i = 0; i < objs.Length; i++)
                {
                    if (objs[i].Length > 0)
                    {
                        GameObject obj = FindObj(objs[i], true);

                        if (obj != null)
                        {
                            obj.SetActive(false);
                        }
                        else
                        {
                            removeObj.Add(objs[i]);
                        }
                    }
                }

                while (removeObj.Count > 0 && mIsCanShowPalaceRule)
                {
                    // The loop works on a copy because found paths are removed from removeObj
                    // during the pass.
                    string[] copyRemove = new string[removeObj.Count];

                    removeObj.CopyTo(copyRemove);

                    for (int i = 0; i < copyRemove.Length; i++)
                    {
                        GameObject obj = FindObj(copyRemove[i], true);

                        if (obj != null)
                        {
                            removeObj.Remove(copyRemove[i]);

                            obj.SetActive(false);
                        }
                    }

                    yield return new WaitForSeconds(0.5f);
                }
            }
        }

        /// <summary>
        /// Reactivates the level's listed objects. Empty paths and paths that cannot be found are
        /// skipped silently, and an unknown level does nothing.
        /// </summary>
        void HiddenPalaceRule(int level)
        {
            if (!mPalaceRules.ContainsKey(level))
            {
                return;
            }

            string[] objs = mPalaceRules[level];

            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].Length > 0)
                {
                    GameObject obj = FindObj(objs[i], true);

                    if (obj != null)
                    {
                        obj.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Registers the UI paths hidden at each palace level. Each later list is a subset of level
        /// 1's, so the set of hidden objects shrinks as the palace grows. Levels with no entry hide
        /// nothing, so moving from 4 to 5 only restores ButtonHire.
        /// </summary>
        void InitPalaceRules()
        {

            AddPalaceRule(1, new string[] {
        //         1.	免费领取按钮屏蔽：看似翻牌子实际领取按钮
        //        2.	桌子和石头：上方好友和排名入口
        //4.	英雄按钮：雇佣功能,左下角英雄头像
        //5.	公会按钮：公会功能,右下角公会图标
        //6.	聊天条：聊天
        //7.	人脉按钮：人脉功能（联盟）,邮件图标
        //8.	签到按钮：领奖功能,排名图标
        //9.	首充按钮：首充功能,第一次付款
        //10.	荣耀和奖杯：玩家战斗力及排名,奖章
        //11.	盾牌按钮：玩家战斗力及排名,盾牌
        //        13.     怪物数量按钮
        //   14.	多人副本：多人副本功能,多人游戏按钮
        "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/FreeCrystal",
        "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Table",
        "UI Root/UIPanel/MainMenu/TopRight/Container_TR/Stone",
        "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHero",
        "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
        "UI Root/UIPanel/Chat/Anchor/Background/Bar",
        "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonMail",
        "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonRank",
        "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/Button1stPay",
        "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Medal",
        "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/Shield",
        "UI Root/UIPanel/MainMenu/BottomLeft/NofMonster",
        "UI Root/UIPanel/PveMenu/Multiplayer",
        "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
        "UI Root/UIPanel/BuildFunction/Table/_52StationHero",
        "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP",
        "UI Root/UIPanel/MainMenu/BottomLeft/Container_BL/ButtonHeroGray",
        });


            AddPalaceRule(2, new string[] {
        "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
        "UI Root/UIPanel/Chat/Anchor/Background/Bar",
        "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
        "UI Root/UIPanel/MainMenu/PlayerInfo/Container_TL/VIP",
        
        });


            AddPalaceRule(3, new string[] {
        "UI Root/UIPanel/MainMenu/BottomRight/Container_BR/ButtonGuild",
        "UI Root/UIPanel/Chat/Anchor/Background/Bar",
        "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
        
        });


            AddPalaceRule(4, new string[] {
        "UI Root/UIPanel/BattlePrepare/Window/HeroThrone/ButtonHire",
        
        });
        }
    }
