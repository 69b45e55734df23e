// Stand-in for the game's analytics bridge (GameAnalytics SDK): keeps the one-time report flags and only logs.
using UnityEngine;

public class GAController
{
    private static GAController msInstance;

    public static GAController Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new GAController();
            }
            return msInstance;
        }
    }

    public bool IsShowLogo { get; set; }

    public bool IsStartLoading { get; set; }

    public bool IsEndLoading { get; set; }

    public bool IsStartMakeName { get; set; }

    public bool IsEndMakeName { get; set; }

    public void CountNG(int loadId, int index)
    {
        Debug.Log("GAController.CountNG " + loadId + " " + index);
    }

    public void SaveFile()
    {
        Debug.Log("GAController.SaveFile");
    }
}
