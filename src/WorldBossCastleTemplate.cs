/*
 * Loads two-column world boss castle rows, an id and a plan type string, into a static dictionary
 * keyed by id. Each load clears the previous contents first. GetTemplate returns the row for an
 * id, or null if there is none.
 */
using System.Collections.Generic;

public class WorldBossCastleTemplate : IConfigTemplate
{
    public static IConfigTemplate msInstance = new WorldBossCastleTemplate();

    public static Dictionary<int, WorldBossCastleTemplate> msTemplates
        = new Dictionary<int, WorldBossCastleTemplate>();

    public static WorldBossCastleTemplate GetTemplate(int TemplateID)
    {
        WorldBossCastleTemplate template = null;

        // A missing id leaves template null, so the lookup never throws for unknown ids.
        msTemplates.TryGetValue(TemplateID, out template);

        return template;
    }

    private int mTemplateID;

    private string mPlanType;

    private WorldBossCastleTemplate()
    {
    }

    private WorldBossCastleTemplate(int TemplateID, string PlanType)
     {
         mTemplateID = TemplateID;

         mPlanType = PlanType;

     }

    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public string PlanType
    {
        get
        {
            return mPlanType;
        }
    }


    public override void LoadDataSheet(string configData)
    {
        Clear();

        if ( string.IsNullOrEmpty( configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);

        foreach (XSheetRow row in sheet.Rows)
        {
            // Column 0 must parse as an int or the load stops at that row. Column 1 is kept as raw
            // text, unparsed.
            int TemplateID = int.Parse(row[0]);

            string PlanType = row[1];


            WorldBossCastleTemplate template = new WorldBossCastleTemplate(TemplateID, PlanType);

            // A repeated id makes Add throw, so the rows loaded before it remain in the table.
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
