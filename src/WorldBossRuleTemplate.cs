/*
 * Loads world boss rule rows into a static dictionary keyed by id. Each row has an id, a summon
 * rule string and an anchor point string. Calling LoadDataSheet replaces the whole table.
 * GetTemplate reads from it and returns null for ids that were not loaded.
 */
using System.Collections.Generic;

public class WorldBossRuleTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new WorldBossRuleTemplate();

    public static Dictionary<int, WorldBossRuleTemplate> msTemplates
        = new Dictionary<int, WorldBossRuleTemplate>();

    public static WorldBossRuleTemplate GetTemplate(int TemplateID)
    {
        WorldBossRuleTemplate template = null;

        // TryGetValue sets template to null on a miss, so callers must check the result for null.
        msTemplates.TryGetValue(TemplateID, out template);

        return template;
    }

    private int mTemplateID;

    private string mSummonRule;

    private string mAnchorPoint;

    private WorldBossRuleTemplate()
    {
    }

    private WorldBossRuleTemplate(int TemplateID, string SummonRule, string AnchorPoint)
     {
         mTemplateID = TemplateID;

         mSummonRule = SummonRule;

         mAnchorPoint = AnchorPoint;

     }

    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public string SummonRule
    {
        get
        {
            return mSummonRule;
        }
    }

    public string AnchorPoint
    {
        get
        {
            return mAnchorPoint;
        }
    }


    public override void LoadDataSheet(string configData)
    {
        // Clearing first means a reload never mixes old and new rows, and empty input leaves the
        // table empty.
        Clear();

        if ( string.IsNullOrEmpty( configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);

        foreach (XSheetRow row in sheet.Rows)
        {
            // Only column 0 is parsed. SummonRule and AnchorPoint are stored as the sheet's text,
            // and any further interpretation happens wherever they are read.
            int TemplateID = int.Parse(row[0]);

            string SummonRule = row[1];

            string AnchorPoint = row[2];


            WorldBossRuleTemplate template = new WorldBossRuleTemplate(TemplateID, SummonRule, AnchorPoint);

            // Ids must be unique across the sheet, because Add throws on a duplicate key and ends
            // the load.
            msTemplates.Add(TemplateID, template);
        }
    }

    public override void Clear()
    {
        if ( null != msTemplates)
        {
            msTemplates.Clear();
        }

        ClearPartial();
    }
};
