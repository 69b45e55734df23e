// Stand-in for the Google Play Games services helper: never connected; boards and achievements are only logged.
using UnityEngine;

public static class GPGSController
{
    /// <summary>
    /// Set by the game when it asks for a sign-in; the stand-in never signs in.
    /// </summary>
    public static bool isConnect;

    public static void ShowAchievementTotal()
    {
        Debug.Log("GPGSController.ShowAchievementTotal: not signed in");
    }

    public static void ShowLeaderboardOne()
    {
        Debug.Log("GPGSController.ShowLeaderboardOne: not signed in");
    }

    public static void LeaderBoardUpdate(int score)
    {
        Debug.Log("GPGSController.LeaderBoardUpdate: " + score + " not submitted");
    }
}
