/*
 * Holds welfare records parsed from a text sheet in a static dictionary keyed by template id.
 * LoadDataSheet empties that dictionary, reads each sheet row's eleven columns by position, builds
 * one read-only record per row and adds it. GetTemplate then serves lookups. IsEnable tests a
 * timestamp against a record's start and end values.
 */
using System.Collections.Generic;

public class WelfareTemplate : IConfigTemplate
{
    /// <summary>
    /// LoadDataSheet and Clear work on the static msTemplates, so calling them on this instance
    /// fills or empties the table every caller of GetTemplate reads. The instance itself is never
    /// added to msTemplates.
    /// </summary>
    public static IConfigTemplate msInstance = new WelfareTemplate();

    public static Dictionary<int, WelfareTemplate> msTemplates
        = new Dictionary<int, WelfareTemplate>();

    public static WelfareTemplate GetTemplate(int TemplateID)
    {
        WelfareTemplate template = null;

        // TryGetValue leaves template null for an unknown id, so callers get null rather than an
        // exception.
        msTemplates.TryGetValue(TemplateID, out template);

        return template;
    }

    private int mTemplateID;

    private int mWelfareType;

    private int mClientType;

    private bool mEnable;

    private string mConfigs;

    private int mStartTs;

    private int mEndTs;

    private string mBigImage;

    private string mSmallImage;

    private string mName;

    private int mDiscount;

    private WelfareTemplate()
    {
    }

    private WelfareTemplate(int TemplateID, int WelfareType, int ClientType, bool Enable, string Configs, int StartTs, int EndTs, string BigImage, string SmallImage, string Name, int Discount)
     {
         mTemplateID = TemplateID;

         mWelfareType = WelfareType;

         mClientType = ClientType;

         mEnable = Enable;

         mConfigs = Configs;

         mStartTs = StartTs;

         mEndTs = EndTs;

         mBigImage = BigImage;

         mSmallImage = SmallImage;

         mName = Name;

         mDiscount = Discount;

     }

    public int TemplateID
    {
        get
        {
            return mTemplateID;
        }
    }

    public int WelfareType
    {
        get
        {
            return mWelfareType;
        }
    }

    public int ClientType
    {
        get
        {
            return mClientType;
        }
    }

    public bool Enable
    {
        get
        {
            return mEnable;
        }
    }

    public string Configs
    {
        get
        {
            return mConfigs;
        }
    }

    public int StartTs
    {
        get
        {
            return mStartTs;
        }
    }

    public int EndTs
    {
        get
        {
            return mEndTs;
        }
    }

    public string BigImage
    {
        get
        {
            return mBigImage;
        }
    }

    public string SmallImage
    {
        get
        {
            return mSmallImage;
        }
    }

    public string Name
    {
        get
        {
            return mName;
        }
    }

    public int Discount
    {
        get
        {
            return mDiscount;
        }
    }


    public override void LoadDataSheet(string configData)
    {
        Clear();

        // Input that is empty or only whitespace leaves the table empty, since Clear has already
        // run.
        if ( string.IsNullOrEmpty( configData.Trim()))
        {
            return;
        }

        XSheet sheet = XSheet.ParseString(configData);

        foreach (XSheetRow row in sheet.Rows)
        {
            // Cells are read by fixed position 0 to 10. A non-numeric cell in any int column makes
            // int.Parse throw, which ends the load with only the earlier rows in the table.
            int TemplateID = int.Parse(row[0]);

            int WelfareType = int.Parse(row[1]);

           int ClientType = int.Parse(row[2]);

            // Only the exact lowercase text "true" enables the record. "True" or "1" gives false.
            bool Enable = "true" == row[3];

            string Configs = row[4];

            int StartTs = int.Parse(row[5]);

            int EndTs = int.Parse(row[6]);

            string BigImage = row[7];

            string SmallImage = row[8];

            string Name = row[9];

            int Discount = int.Parse(row[10]);


            WelfareTemplate template = new WelfareTemplate(TemplateID, WelfareType, ClientType, Enable, Configs, StartTs, EndTs, BigImage, SmallImage, Name, Discount);

            // Add throws on a TemplateID already in the table, so ids must be unique across the
            // sheet.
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

    /// <summary>
    /// An EndTs of 0 means the record is always enabled, whatever StartTs holds. Otherwise both
    /// ends are inclusive: with StartTs 100 and EndTs 200, timestamps 100 and 200 return true and
    /// 201 returns false.
    /// </summary>
    public bool IsEnable(int timestamp)
    {
        if ( 0 == EndTs)
        {
            return true;
        }
        return timestamp>= StartTs && timestamp <= EndTs;
    }

};
