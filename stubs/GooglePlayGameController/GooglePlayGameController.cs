// Stand-in for the Google Play Games sign-in bridge: never signed in.
using UnityEngine;

public class GooglePlayGameController
{
    public delegate void LoginDelegate(string id);

    public void init()
    {
        Debug.Log("GooglePlayGameController.init: Google Play Games is not available");
    }

    /// <summary>
    /// Answers an empty id: not signed in.
    /// </summary>
    public void login(LoginDelegate cb)
    {
        Debug.Log("GooglePlayGameController.login: not signed in");
        if (cb != null)
        {
            cb(string.Empty);
        }
    }

    public void logout()
    {
    }

    public bool isLoggedIn()
    {
        return false;
    }

    public void showAchievements()
    {
        Debug.Log("GooglePlayGameController.showAchievements: not signed in");
    }

    public void unlockAchievement(string id, int steps)
    {
        Debug.Log("GooglePlayGameController.unlockAchievement: " + id + " not unlocked");
    }

    public void showLeaderboard(string id)
    {
        Debug.Log("GooglePlayGameController.showLeaderboard: not signed in");
    }

    public void submitLeaderboardScore(string id, int score)
    {
        Debug.Log("GooglePlayGameController.submitLeaderboardScore: " + score + " not submitted");
    }
}
