/*
 * Shows the player's rank and reward rows for the guild battle each time the panel is enabled,
 * reading both from UnionActivityControl. The rows are rebuilt from a hidden template on every
 * show. The Get button sends a lord war result request to the server.
 */
using System.Collections.Generic;
using UnityEngine;
public class GuildBattleAwardController : GuiController
{
    public UIButton ButtonGet;

    public UILabel LabelRank;
    public UITable TableAward;
   
    public GuildRewardResource GuildRewardTemplate;

    public List<GuildRewardResource> GuildRewardList = new List<GuildRewardResource>();



    public GuildBattleAwardController()
    {

    }

    public void Start()
    {
        // Start runs once per component, so the click handler is registered only once, no matter
        // how often the panel reopens.
        ButtonGet.onClick.Add(new EventDelegate(OnClickGet));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);   
        InitShowRewardInfo();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattleAward);
        // Returning true tells the caller that this panel handled the back key.
        return true;
    }

    public void OnClickGet()
    {
         CS_GetLordWarResult msg = new CS_GetLordWarResult();
         GameApp.SendServerXtable(msg, ECaslteProtoID.PT_CS_GETLORDWARRESULT);     
    }

    public void InitShowRewardInfo()
    {
        LabelRank.text = GameApp.GuildSystem.UnionActivityControl.PlayerRankNum.ToString();

        for (int i = 0; i < GuildRewardList.Count; i++)
        {
            // Destroy is deferred to the end of the frame. Detaching first keeps the old rows out
            // of TableAward.Reposition, which runs later in this same call.
            GuildRewardList[i].transform.parent = null;
            Destroy(GuildRewardList[i].gameObject);
        }
        GuildRewardList.Clear();
        // The template stays inactive so it never appears as a row; each clone is activated on its
        // own.
        GuildRewardTemplate.gameObject.SetActive(false);
        for (int i = 0; i < GameApp.GuildSystem.UnionActivityControl.PlayerRewardList.Count; i++)
        {
                GuildRewardResource guildAward = Instantiate<GuildRewardResource>(GuildRewardTemplate, GuildRewardTemplate.transform.position, Quaternion.identity);
                // Placing clones under the template's parent puts them in the table. Setting the
                // parent keeps world scale, so localScale is copied afterwards to match the
                // template.
                guildAward.transform.parent = GuildRewardTemplate.transform.parent;
                guildAward.transform.localScale = GuildRewardTemplate.transform.localScale;
                guildAward.gameObject.SetActive(true);
                guildAward.Init(GameApp.GuildSystem.UnionActivityControl.PlayerRewardList[i], false);
                GuildRewardList.Add(guildAward);  
        }
        TableAward.Reposition();
    }
}
