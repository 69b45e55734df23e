using UnityEngine;

/// <summary>
/// The guild panel's main page; its news line tells how many join requests wait.
/// </summary>
public class GuildMainInfo : MonoBehaviour
{
    public GameObject ObjNews;
    public UILabel LabelNews;

    /// <summary>
    /// Shows the number of waiting join requests, or hides the news when there are none.
    /// </summary>
    public void UpdateApplyNews()
    {
        Guild guild = GameApp.GuildSystem.MyGuild;
        int count = guild == null ? 0 : guild.Applies.Count;
        if (count == 0)
        {
            HideNews();
            return;
        }
        ObjNews.SetActive(true);
        LabelNews.text = count.ToString();
    }

    public void HideNews()
    {
        ObjNews.SetActive(false);
    }
}
