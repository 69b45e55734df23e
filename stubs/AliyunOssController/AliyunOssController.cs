// Stand-in for the log-upload SDK (object storage): nothing is uploaded, the request is only logged.
using UnityEngine;

public static class AliyunOssController
{
    /// <summary>
    /// Would upload the session log file of the given login date; here it only logs the request.
    /// </summary>
    public static void uploadLogFile(string loginDate, string fileName)
    {
        Debug.Log("Log upload (not sent): " + loginDate + "/" + fileName);
    }
}
