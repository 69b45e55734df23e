using UnityEngine;

/// <summary>
/// The main menu's guild recommendation: the text naming the guild, join and refuse buttons, and
/// the guild it offers.
/// </summary>
public class GuildJoinInvitation : MonoBehaviour
{
    public UILabel descLabel;
    public UIButton confirmButton;
    public UIButton cancelButton;

    public int guildId;
}
