using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Login milestone report: the time from a milestone's begin to its report, written to the log
/// (there is no analytics upload).
/// </summary>
public static class MCLog
{
    private static readonly Dictionary<EReportLogin, float> msBegins = new Dictionary<EReportLogin, float>();

    public static void ReportLoginBegin(EReportLogin step)
    {
        msBegins[step] = Time.realtimeSinceStartup;
    }

    public static void ReportLogin(EReportLogin step, int result = 1, int count = 1)
    {
        float begin;
        string duration = msBegins.TryGetValue(step, out begin)
            ? ((Time.realtimeSinceStartup - begin) * 1000f).ToString("0") + " ms"
            : "-";
        msBegins.Remove(step);
        Debug.Log("MCLog " + step + " result " + result + " count " + count + " after " + duration);
    }
}
