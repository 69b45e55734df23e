using System.Collections.Generic;

/// <summary>
/// A config sheet: tab-separated text whose first line is the column header. The header is
/// skipped, '\r' is dropped, and lines without any cell text are left out. Cells are kept as they
/// are, so they may hold ',', ';' and '|' lists.
/// </summary>
public class XSheet
{
    private List<XSheetRow> mRows = new List<XSheetRow>();

    public List<XSheetRow> Rows
    {
        get { return mRows; }
    }

    public static XSheet ParseString(string text)
    {
        XSheet sheet = new XSheet();
        if (string.IsNullOrEmpty(text))
        {
            return sheet;
        }

        string[] lines = text.Replace("\r", string.Empty).Split('\n');

        // lines[0] is the header.
        for (int i = 1; i < lines.Length; ++i)
        {
            string line = lines[i];
            if (line.Replace("\t", string.Empty).Trim().Length == 0)
            {
                continue;
            }

            sheet.mRows.Add(new XSheetRow(new List<string>(line.Split('\t'))));
        }

        return sheet;
    }
}
